/*
 * Returns the JsonSamples jam report sample for design-time screen previews.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;

namespace Tutor.Foundation.Design
{
	public class DesignJamReportService : IJamReportService
	{
		public JamReportVo JamReport
		{
			get { return JsonSamples.SampleJamReport; }
		}
	}
}
