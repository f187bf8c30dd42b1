/*
 * Returns the JsonSamples student episode page sample for previewing screens at design time.
 */
using Tutor.Foundation.Json;
using Tutor.Foundation.Service;

namespace Tutor.Foundation.Design
{
	public class DesignStudentEpisodePageService : IStudentEpisodePageService
	{
		public StudentEpisodePage StudentEpisodePage
		{
			get { return JsonSamples.SampleStudentEpisodePage; }
		}
	}
}
