/*
 * Running average that gives the n-th value weight 1/n until n reaches maximumRange, then keeps
 * 1/maximumRange, e.g. updates 4 then 6 return 4 then 5.
 */
using System;

namespace BrukerFolderReaderService {
	public class ExponentialMovingAverage {
		private readonly int maximumRange;
		private double average;
		private double range = 1;

		public ExponentialMovingAverage(int maximumRange) {
			this.maximumRange = maximumRange;
		}

		public double Update(double value) {
			double k = 1.0 / range;
			average = average * (1 - k) + value * k;
			range = Math.Min(range + 1.0, maximumRange);
			return average;
		}
	}
}
