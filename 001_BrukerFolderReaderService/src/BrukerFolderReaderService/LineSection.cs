/*
 * Straight line through two points; Y evaluates it and X inverts it, e.g. (0,1) and (2,5) give
 * Y(1)=3.
 */
namespace BrukerFolderReaderService
{
    public class LineSection
    {
		private readonly double gradient;
		private readonly double intercept;

		public LineSection(double x0, double y0, double x1, double y1) {
			gradient = (y1 - y0) / (x1 - x0);
			intercept = y0 - gradient * x0;
		}

		public double Y(double x) {
			return gradient * x + intercept;
		}

		public double X(double y) {
			return (y - intercept) / gradient;
		}
    }
}
