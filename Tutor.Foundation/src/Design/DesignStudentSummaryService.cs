/*
 * Serves the JsonSamples student summary sample for previewing screens at design time.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;

namespace Tutor.Foundation.Design
{
	public class DesignStudentSummaryService : IStudentSummaryService
	{
		public StudentSummaryVo StudentSummary
		{
			get { return JsonSamples.SampleStudentSummary; }
		}
	}
}
