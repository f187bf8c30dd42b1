/*
 * Picks the renderer id for a video tile from three bound values: camera availability, whether the
 * tile is the local sender, and a sender id. Bad input is logged and yields -1.
 */
using System.Linq;

namespace Tutor.Student.MVVM.Control
{
    public class RendererIdConverter : Tutor.Foundation.Convert.OneWayMultiValueConverterBase
    {
        #region OneWayMultiValueConverterBase Members

        public override object Convert(object[] values, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A binding that is not yet resolved passes DependencyProperty.UnsetValue, which is
            // rejected here before the casts below.
            if (values == null || values.Length < 3 || values.Any(val => val == System.Windows.DependencyProperty.UnsetValue))
            {
                {
                    string tip = string.Empty;
                    if (values != null)
                        values.ToList().ForEach(val => { tip += " " + val; });
                    Foundation.Util.Logger.CommonLogger.Debug("RenderIdConverter Error, " + tip);
                }
                return -1;
            }

            var senderCameraAvailable = (bool) values[0];
            var isSender = (bool) values[1];
            var theirId = (int) values[2];

            // The local sender with a camera gives 256 (the capture renderer), while a remote sender
            // gives its own id from values[2].
            if (senderCameraAvailable && isSender)
            {
                return 256;
            }

            return theirId;
        }

        #endregion
    }
}
