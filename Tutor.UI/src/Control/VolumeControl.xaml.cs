/*
 * A WPF user control with a speaker-volume button and a popup slider. It reads and writes the
 * speaker volume through the room's engine tuple when one is set, and otherwise through the
 * adapter with the DeviceEngine handle. The VolumeValue setter is the only place that picks the
 * button's three images, based on whether the popup is open and whether the volume is below 1.
 * Clicking the button toggles the popup and rereads the volume, and moving the slider writes the
 * volume. Closing the popup or losing focus clears the open flag. OnConnected takes the engine
 * from EngineManager and shows its volume.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Tutor.EngineWrapper;
using Tutor.UI.View;

namespace Tutor.UI.Control
{
    /// <summary>
    /// Interaction logic for VolumeControl.xaml
    /// </summary>
    public partial class VolumeControl : System.Windows.Controls.UserControl
    {
        public VolumeControl()
        {
            InitializeComponent();
        }

        private double _volumeValue;
        /// <summary>
        /// Tracks whether the popup is open; the VolumeValue setter uses it to choose between the
        /// plain and the "Expand" image sets.
        /// </summary>
        private bool IsVolumeVisible { get; set; }

        public double VolumeValue
        {
            get
            {
                return _volumeValue;
            }
            set
            {
                _volumeValue = value;
                // Images come from the "ImageStyle" dictionary. For example, a closed popup with
                // volume 0 gets the mute set, and an open popup with volume 50 gets the normal
                // "Expand" image plus the normal hover and pressed images.
                ResourceHelper res = ResourceHelper.FromResourceDictionary(Resources, "ImageStyle");
                if (!IsVolumeVisible)
                {
                    // Any value below 1 counts as mute, including a fractional slider value such
                    // as 0.5.
                    if (_volumeValue < 1)
                    {
                        VolumeButton.NormalImage = res.GetResource("VolumeMuteNormalUri").ToString();
                        VolumeButton.HoverImage = res.GetResource("VolumeMuteHoverUri").ToString();
                        VolumeButton.PressedImage = res.GetResource("VolumeMutePressedUri").ToString();
                    }
                    else
                    {
                        VolumeButton.NormalImage = res.GetResource("VolumeNormalUri").ToString();
                        VolumeButton.HoverImage = res.GetResource("VolumeNormalHoverUri").ToString();
                        VolumeButton.PressedImage = res.GetResource("VolumeNormalPressedUri").ToString();
                    }
                }
                else
                {
                    if (_volumeValue < 1)
                    {
                        VolumeButton.NormalImage = res.GetResource("VolumeMuteExpandUri").ToString();
                        VolumeButton.HoverImage = res.GetResource("VolumeMuteHoverUri").ToString();
                        VolumeButton.PressedImage = res.GetResource("VolumeMutePressedUri").ToString();
                    }
                    else
                    {
                        VolumeButton.NormalImage = res.GetResource("VolumeNormalExpandUri").ToString();
                        VolumeButton.HoverImage = res.GetResource("VolumeNormalHoverUri").ToString();
                        VolumeButton.PressedImage = res.GetResource("VolumeNormalPressedUri").ToString();
                    }
                }
            }
        }

        public IntPtr DeviceEngine { get; set; }

        // The live engine of the room (set by the room page); when set, the volume goes through it.
        public Tutor.EngineWrapper.ConcurrentEngineTuple EngineTuple { get; set; }

        /// <summary>
        /// The room's engine is up: take it and show its speaker volume.
        /// </summary>
        public void OnConnected()
        {
            EngineTuple = Tutor.Logic.Live.EngineManager.LiveEngineTuple;
            uint volume = 0;
            // With no engine tuple, volume stays 0, so the button shows mute.
            EngineTuple?.GetSpeakerVolume(ref volume);
            VolumeValue = volume;
        }

        private void OnVolumeButtonClick(object sender, RoutedEventArgs e)
        {
            IsVolumeVisible = !IsVolumeVisible;
            VolumePopup.IsOpen = IsVolumeVisible;
            uint volume = 0;
            // Without a tuple, the raw DeviceEngine handle is used instead.
            if (EngineTuple != null) EngineTuple.GetSpeakerVolume(ref volume);
            else EngineWrapper.TutorEngineAdapter.GetSpeakerVolume(DeviceEngine, ref volume);
            VolumeValue = volume;
            if(IsVolumeVisible)
                VolumeSlider.Value = volume;
            // Marks the click handled so it does not route further up the tree.
            e.Handled = true;
        }

        private void OnVolumeValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The cast truncates, so 37.8 is sent as 37 while VolumeValue keeps 37.8.
            if (EngineTuple != null) EngineTuple.SetSpeakerVolume((uint)VolumeSlider.Value);
            else EngineWrapper.TutorEngineAdapter.SetSpeakerVolume(DeviceEngine, (uint)VolumeSlider.Value);
            VolumeValue = e.NewValue;
        }

        private void OnVolumeClosed(object sender, EventArgs e)
        {
            // If the popup closes because the button is being pressed, the flag is left set so the
            // click handler toggles it to false rather than reopening the popup.
            if (VolumeButton.IsPressed)
            {
                // Reassigning reruns the setter to refresh the images.
                VolumeValue = VolumeValue;
                return;
            }
            IsVolumeVisible = false;
            VolumeValue = VolumeValue;
        }

        /// <summary>
        /// function when kill focus
        /// </summary>
        /// <returns>if it is opened that return true or false</returns>
        public bool OnVolumeControlKillFocus()
        {
            // Captures the state before closing, so callers learn whether the popup was open.
            bool isOpened = IsVolumeVisible;

            if (IsVolumeVisible)
            {
                IsVolumeVisible = false;
                VolumePopup.IsOpen = false;
            }

            return isOpened;
        }
    }
}
