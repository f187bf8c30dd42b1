/*
 * Returns the JsonSamples homework report sample for previewing screens at design time.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;

namespace Tutor.Foundation.Design
{
	public class DesignHomeworkReportService : IHomeworkReportService
	{
		public HomeworkReportVo HomeworkReport
		{
			get { return JsonSamples.SampleHomeworkReport; }
		}
	}
}
