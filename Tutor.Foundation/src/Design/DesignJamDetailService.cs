/*
 * Serves the JsonSamples lesson jam detail sample for previewing screens at design time.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;

namespace Tutor.Foundation.Design
{
	public class DesignJamDetailService : IJamDetailService
	{
		public LessonJamDetailVo JamDetail
		{
			get { return JsonSamples.SampleJamDetail; }
		}
	}
}
