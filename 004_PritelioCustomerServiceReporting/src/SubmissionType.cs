/*
 * Kinds of submission; the example picks Report or Request for the submit form.
 */
namespace Pritelio.CustomerService.Reporting
{
	public enum SubmissionType
	{
		Report,
		Request,
		FailedSubmitRequest
	}
}
