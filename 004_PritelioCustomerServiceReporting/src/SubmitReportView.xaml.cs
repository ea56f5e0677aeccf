/*
 * WPF window code-behind whose three commands forward to the SubmitReportViewModel held in
 * DataContext. Each passes the window's HwndSource so failure messages have an owner.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Pritelio.Atlanta.MVVM;

namespace Pritelio.CustomerService.Reporting
{
	/// <summary>
	/// Interaction logic for SubmitReportView.xaml
	/// </summary>
	public partial class SubmitReportView : IWpfDialog
	{
		public SubmitReportView()
		{
			InitializeComponent();
		}

		public SubmitReportViewModel ViewModel
		{
			get { return (SubmitReportViewModel)DataContext; }
			set { DataContext = value; }
		}

		public ICommand SubmitViaWeb
		{
			get
			{
				// A new command is built on each read. Setting DialogResult to true closes the
				// modal window, which happens only when the web or file send succeeds; email
				// leaves the window open.
				return new RelayCommand(p =>
					{
						var hwnd = (HwndSource)PresentationSource.FromVisual(this);
						if (ViewModel.SubmitViaWeb(hwnd))
						{
							DialogResult = true;
						}
					});
			}
		}

		public ICommand SubmitViaEmail
		{
			get
			{
				return new RelayCommand(p =>
					{
						var hwnd = (HwndSource)PresentationSource.FromVisual(this);
						ViewModel.SubmitViaEmail(hwnd);
					});
			}
		}

		public ICommand SubmitViaFile
		{
			get
			{
				return new RelayCommand(p =>
					{
						var hwnd = (HwndSource)PresentationSource.FromVisual(this);
						if (ViewModel.SubmitViaFile(hwnd))
						{
							DialogResult = true;
						}
					});
			}
		}
		bool? IWpfDialog.ShowDialog()
		{
			return ShowDialog();
		}
	}
}
