/*
 * Code-behind for a user control with an empty grid, whose only member is a user id that the host
 * sets.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Tutor.Foundation.Proto.Extension;
using Tutor.Foundation.Util.Extension;
using Tutor.Student.API;
using Image = System.Windows.Controls.Image;
using Tutor.Logic.Facade;
using static Tutor.Student.Json.Struct.Message;

namespace Tutor.Student.MVVM.Control
{
    /// <summary>
    /// RewardRankControl.xaml 的交互逻辑
    /// </summary>
    public partial class RewardRankControl : UserControl
    {
        #region Properties

        /// <summary>
        /// A plain auto-property rather than a dependency property, so it raises no change
        /// notification, and bindings only see the value present when they read it.
        /// </summary>
        public int UserId { get; set; }
        #endregion
    }
}
