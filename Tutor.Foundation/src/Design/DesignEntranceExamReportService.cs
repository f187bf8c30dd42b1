/*
 * Supplies the fixed JsonSamples entrance exam report so screens preview at design time.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;

namespace Tutor.Foundation.Design
{
	public class DesignEntranceExamReportService : IEntranceExamReportService
	{
		public EntranceExamReportVo EntranceExamReport
		{
			get { return JsonSamples.SampleEntranceExamReport; }
		}
	}
}
