/*
 * Drives the device check dialog against the test engine tuple held by EngineManager. It
 * enumerates playout, recording and capture devices into bindable lists, selects the device saved
 * in DeviceConfig and otherwise falls back to a default. Setting an index schedules a Set*Device
 * call on EngineLoop, which applies the device, reads the volume back and saves the id. Speaker
 * and microphone tests exclude each other and poll levels every 50 ms through TimerCenter. Device
 * change messages rebuild only the device kinds whose count changed, and Cleanup stops tests,
 * destroys the test engine and resets the counts and last used ids.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Timers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Tutor.EngineWrapper;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using static Tutor.Foundation.Util.Logger;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Table;
using Tutor.Logic.ViewModel;
using EngineManager = Tutor.Logic.Live.EngineManager;

namespace Tutor.UI.View
{
    /// <summary>
    /// State is touched from the UI thread (bindings and the Config methods), from the engine loop
    /// (Set*Device) and from timer callbacks (level updates).
    /// </summary>
    public class DeviceCheckerViewModel : ViewModelBase
    {
        private const string TestText = "测试";
        private const string CancelTestText = "取消测试";

        /// <summary>
        /// Device counts from the last enumeration, not list sizes; the On*Changed methods compare
        /// against them to skip rebuilding, and zero or less disables that kind of device.
        /// </summary>
        private int _cameraCount;
        private int _micphoneCount;
        private int _speakerCount;

        /// <summary>
        /// Id last applied to the engine; Set*Device skips reapplying an unchanged id, and null
        /// forces the next valid selection to be applied.
        /// </summary>
        private string _usedCamera;
        private string _usedSpeaker;
        private string _usedMicphone;

        private int MicphoneTestResult { get; set; } = -1;

        private int SpeakerTestResult { get; set; } = -1;


        private int _cameraTestResult;

        private bool _isTestingMicphone;

        private bool _isTestingSpeaker;

        private int _speakerOutputLevel;

        private int _micphoneInputLevel;
        private double _speakerVolume;

        private double _micphoneVolume;

        private bool _enableAutoVolume;

        private bool _enableMicphone;

        private bool _enableSpeaker;

        /// <summary>
        /// Asks EngineManager again on every access, so each use sees the tuple it holds right now;
        /// the volume and gain setters use ?. and Set*Device returns early when it is null.
        /// </summary>
        private ConcurrentEngineTuple TestEngineTuple => EngineManager.GetTestEngineTuple();

        public ObservableCollection<DeviceItem> Speakers { get; }

        public ObservableCollection<DeviceItem> Micphones { get; }

        public ObservableCollection<DeviceItem> Cameras { get; }

        private int _selectedTabIndex = -1;

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { Set(nameof(SelectedTabIndex), ref _selectedTabIndex, value); }
        }

        private int _micphoneIndex = -1;

        public int MicphoneIndex
        {
            get { return _micphoneIndex; }
            set
            {
                // Set raises the change, but the device is applied later on the engine loop, which
                // reads MicphoneIndex when it runs; the call is scheduled even when the value is
                // unchanged, and -1 (no match found) schedules nothing.
                Set(nameof(MicphoneIndex), ref _micphoneIndex, value);
                if (value != -1)
                {
                    EngineLoop.RunInLoop(SetRecordingDevice);
                }
            }
        }

        private int _speakerIndex = -1;

        public int SpeakerIndex
        {
            get { return _speakerIndex; }
            set
            {
                Set(nameof(SpeakerIndex), ref _speakerIndex, value);
                if (value != -1)
                {
                    // Same pattern as MicphoneIndex: SetPlayoutDevice reads SpeakerIndex on the
                    // engine loop, and -1 schedules nothing.
                    EngineLoop.RunInLoop(SetPlayoutDevice);
                }
            }
        }

        private int _cameraIndex = -1;

        public int CameraIndex
        {
            get { return _cameraIndex; }
            set
            {
                Set(nameof(CameraIndex), ref _cameraIndex, value);
                if (value != -1)
                {
                    // SetCaptureDevice also restarts the camera preview when the chosen id differs
                    // from the last one applied.
                    EngineLoop.RunInLoop(SetCaptureDevice);
                }
            }
        }

        public int CameraTestResult
        {
            get { return _cameraTestResult; }
            set { Set(nameof(CameraTestResult), ref _cameraTestResult, value); }
        }

        public int CameraTestRendererId => 512;

        public bool IsTestingMicphone
        {
            get { return _isTestingMicphone; }
            set { Set(nameof(IsTestingMicphone), ref _isTestingMicphone, value); }
        }

        public bool IsTestingSpeaker
        {
            get { return _isTestingSpeaker; }
            set { Set(nameof(IsTestingSpeaker), ref _isTestingSpeaker, value); }
        }

        public int SpeakerOutputLevel
        {
            get { return _speakerOutputLevel; }
            set { Set(nameof(SpeakerOutputLevel), ref _speakerOutputLevel, value); }
        }

        public int MicphoneInputLevel
        {
            get { return _micphoneInputLevel; }
            set { Set(nameof(MicphoneInputLevel), ref _micphoneInputLevel, value); }
        }

        public double SpeakerVolume
        {
            get { return _speakerVolume; }
            set
            {
                Set(nameof(SpeakerVolume), ref _speakerVolume, value);
                // The slider range is 0 to 255, and the cast truncates, so 127.6 sends 127.
                // Reading the volume back from the engine goes through this setter too and writes
                // the same value back.
                TestEngineTuple?.SetSpeakerVolume((uint) value);
            }
        }

        public double MicphoneVolume
        {
            get { return _micphoneVolume; }
            set
            {
                Set(nameof(MicphoneVolume), ref _micphoneVolume, value);
                TestEngineTuple?.SetMicVolume((uint) value);
            }
        }

        public bool EnableAutoVolume
        {
            get { return _enableAutoVolume; }
            set
            {
                Set(nameof(EnableAutoVolume), ref _enableAutoVolume, value);
                // Automatic gain reaches the engine on every set, but the configuration is written
                // only when the value differs from the stored one, so loading it from DeviceConfig
                // in InitMicphones causes no save.
                TestEngineTuple?.SetAgcStatus(value);
                if (DeviceConfig.MicAutoVolume != value)
                {
                    DeviceConfig.SetMicAutoVolume(value);
                    DeviceConfig.Save();
                }
            }
        }

        public bool EnableMicphone
        {
            get { return _enableMicphone; }
            set { Set(nameof(EnableMicphone), ref _enableMicphone, value); }
        }

        public bool EnableSpeaker
        {
            get { return _enableSpeaker; }
            set { Set(nameof(EnableSpeaker), ref _enableSpeaker, value); }
        }

        private string _speakerTestText = TestText;

        public string SpeakerTestText
        {
            get { return _speakerTestText; }
            set { Set(nameof(SpeakerTestText), ref _speakerTestText, value); }
        }

        private string _micTestText = TestText;

        public string MicTestText
        {
            get { return _micTestText; }
            set { Set(nameof(MicTestText), ref _micTestText, value); }
        }

        private RelayCommand _testSpeakerCommand;

        public RelayCommand TestSpeakerCommand
        {
            get
            {
                // Created once on first access; in MVVM Light the false argument means the command
                // does not keep its target alive.
                return _testSpeakerCommand ??
                       (_testSpeakerCommand = new RelayCommand(OnTestSpeaker, false));
            }
        }

        private RelayCommand _testMicphoneCommand;

        public RelayCommand TestMicphoneCommand
        {
            get
            {
                return _testMicphoneCommand ??
                       (_testMicphoneCommand = new RelayCommand(OnTestMicphone, false));
            }
        }

        private void OnTestSpeaker()
        {
            // Starting the speaker test stops the microphone test first, so at most one of the two
            // runs; pressing again while testing cancels.
            if (!IsTestingSpeaker)
            {
                StopTestMicphone();
                StartTestSpeaker();
            }
            else
            {
                StopTestSpeaker();
            }
        }

        private void OnTestMicphone()
        {
            // Mirror of OnTestSpeaker: starting the microphone test stops the speaker test first.
            if (!IsTestingMicphone)
            {
                StopTestSpeaker();
                StartTestMicphone();
            }
            else
            {
                StopTestMicphone();
            }
        }


        public DeviceCheckerViewModel()
        {
            Speakers = new ObservableCollection<DeviceItem>();
            Micphones = new ObservableCollection<DeviceItem>();
            Cameras = new ObservableCollection<DeviceItem>();
        }

        public override void Cleanup()
        {
            // Tests are stopped while the engine still exists, and the engine is destroyed
            // afterwards on the engine loop. Resetting the counts and used ids makes the next
            // InitDevices apply every device again.
            StopTestCamera();
            StopTestSpeaker();
            StopTestMicphone();
            if (TestEngineTuple != null)
            {
                if (EngineManager.TestEngineTuple != null)
                {
                    EngineLoop.RunInLoop(EngineManager.Destroy);
                }
            }

            _speakerCount = 0;
            _cameraCount = 0;
            _micphoneCount = 0;

            _usedSpeaker = null;
            _usedCamera = null;
            _usedMicphone = null;
        }

        public void InitDevices()
        {
            InitSpeakers();
            InitMicphones();
            InitCameras();
        }

        /// <summary>
        /// Called from the window hook for every device change message; the work is marshalled to
        /// the UI thread because it rebuilds the bound collections.
        /// </summary>
        public void OnDeviceChanged()
        {
            CommonLogger.Info($"Audio/Video Device Changed");
            UIHelper.RunInUIThread(() =>
            {
                OnSpeakerChanged();
                OnMicphoneChanged();
                OnCameraChanged();
            });
        }

        private void InitSpeakers()
        {
            // The speaker test is stopped before enumeration so it does not keep playing through a
            // device that is being replaced.
            StopTestSpeaker();
            RefreshSpeakers();
            ConfigSpeakers();
        }

        private void InitMicphones()
        {
            StopTestMicphone();
            // Loaded before enumeration; the value equals the stored one, so the setter only
            // pushes gain control to the engine.
            EnableAutoVolume = DeviceConfig.MicAutoVolume;
            RefreshMicphones();
            ConfigMicphones();
        }

        private void InitCameras()
        {
            RefreshCameras();
            ConfigCameras();
        }

        private void RefreshSpeakers()
        {
            int devices = 0;
            // Devices are enumerated by engine index, so the engine must exist here.
            TestEngineTuple.GetNumOfPlayoutDevices(ref devices);
            _speakerCount = devices;
            var engineDeviceItems = new System.Collections.Generic.List<DeviceItem>();
            for (int i = 0; i < devices; i++)
            {
                TestEngineTuple.GetPlayoutDeviceName(i, out string deviceName, out string deviceId);
                engineDeviceItems.Add(new DeviceItem { DeviceName = deviceName, DeviceGuid = deviceId });
            }

            // With no devices a placeholder entry without an id is shown. Otherwise a Default
            // entry goes first, so engine device i sits at list index i+1: two devices A and B
            // give [Default, A, B] while _speakerCount stays 2.
            if (devices <= 0)
            {
                engineDeviceItems.Add(new DeviceItem { DeviceName = "没有播放设备" });
            }
            else
            {
                engineDeviceItems.Insert(0, DeviceItem.Default);
                uint volume = 0;
                TestEngineTuple.GetSpeakerVolume(ref volume);
                // Shows the engine's current speaker volume on the slider, which also writes it
                // back through SetSpeakerVolume.
                SpeakerVolume = volume;
            }

            // The list is built first and swapped into the bound collection on the UI thread in
            // one step.
            UIHelper.RunInUIThread(() =>
            {
                Speakers.Clear();
                engineDeviceItems.ForEach(d =>
                {
                    Speakers.Add(d);
                });
            });
        }

        private void RefreshMicphones()
        {
            int devices = 0;
            TestEngineTuple.GetNumOfRecordingDevices(ref devices);
            _micphoneCount = devices;
            var engineDeviceItems = new System.Collections.Generic.List<DeviceItem>();

            for (int i = 0; i < devices; i++)
            {
                TestEngineTuple.GetRecordingDeviceName(i, out string deviceName, out string deviceId);
                engineDeviceItems.Add(
                    new DeviceItem { DeviceGuid = deviceId, DeviceName = deviceName });
            }

            // Zero recording devices shows a placeholder with no id; otherwise a Default entry is
            // put first, as for speakers.
            if (devices == 0)
            {
                engineDeviceItems.Add(new DeviceItem { DeviceName = "没有录音设备" });
            }
            else
            {
                engineDeviceItems.Insert(0, DeviceItem.Default);
            }

            UIHelper.RunInUIThread(() =>
            {
                Micphones.Clear();
                engineDeviceItems.ForEach(d =>
                {
                    Micphones.Add(d);
                });
            });
        }

        private void RefreshCameras()
        {
            int devices = TestEngineTuple.GetNumberOfCaptureDevices();
            _cameraCount = devices;
            var engineDevices = new System.Collections.Generic.List<DeviceItem>();
            for (int i = 0; i < devices; i++)
            {
                TestEngineTuple.GetCaptureDeviceName(i, out string deviceName, out string deviceId);
                engineDevices.Add(new DeviceItem { DeviceGuid = deviceId, DeviceName = deviceName });
            }

            // Cameras get no Default entry, so the list index equals the engine index, and with no
            // cameras only a placeholder is shown.
            if (devices <= 0)
            {
                engineDevices.Add(new DeviceItem { DeviceName = "没有安装摄像头" });
            }

            UIHelper.RunInUIThread(() =>
            {
                Cameras.Clear();
                engineDevices.ForEach(d =>
                {
                    Cameras.Add(d);
                });
            });
        }

        private void ConfigSpeakers()
        {
            // Reads Speakers, so it relies on RefreshSpeakers' UI update having already filled the
            // list.
            UIHelper.RunInUIThread(() =>
            {
                // With no devices, index 0 selects the placeholder; SetPlayoutDevice then sees
                // EnableSpeaker false and clears _usedSpeaker.
                if (_speakerCount <= 0)
                {
                    EnableSpeaker = false;
                    SpeakerIndex = 0;
                    SpeakerTestResult = -1;
                    return;
                }

                EnableSpeaker = true;
                if (!String.IsNullOrEmpty(DeviceConfig.SpeakerId))
                {
                    // Yields -1 when the saved speaker is gone, and the next step falls back to 0,
                    // the Default entry. A saved id matching B in [Default, A, B] gives 2.
                    SpeakerIndex =
                            Speakers.ToList()
                                    .FindIndex(device => device.DeviceGuid == DeviceConfig.SpeakerId);
                }

                if (SpeakerIndex == -1)
                {
                    SpeakerIndex = 0;
                }
            });
        }

        private void ConfigMicphones()
        {
            UIHelper.RunInUIThread(() =>
            {
                if (_micphoneCount <= 0)
                {
                    EnableMicphone = false;
                    MicphoneIndex = 0;
                    MicphoneTestResult = -1;
                    return;
                }

                EnableMicphone = true;
                if (!String.IsNullOrEmpty(DeviceConfig.MicphoneId))
                {
                    // Same lookup as for speakers; a missing saved microphone falls back to index
                    // 0, the Default entry.
                    MicphoneIndex =
                            Micphones.ToList()
                                     .FindIndex(device => device.DeviceGuid == DeviceConfig.MicphoneId);
                }

                if (MicphoneIndex == -1)
                {
                    MicphoneIndex = 0;
                }
            });
        }

        private void ConfigCameras()
        {
            UIHelper.RunInUIThread(() =>
            {
                // No Default entry exists here, so index 0 is the placeholder; SetCaptureDevice
                // then sees _cameraCount is 0 and clears _usedCamera.
                if (_cameraCount <= 0)
                {
                    CameraIndex = 0;
                    CameraTestResult = -1;
                    return;
                }

                if (!String.IsNullOrEmpty(DeviceConfig.CameraId))
                {
                    CameraIndex = Cameras.ToList()
                                         .FindIndex((device) =>
                                                            String.Equals(device.DeviceGuid, DeviceConfig.CameraId));
                }

                // Second choice: the first camera whose id contains "front" in any letter case; if
                // none matches, index 0 is used.
                if (CameraIndex == -1)
                {
                    CameraIndex = Cameras.ToList()
                                         .FindIndex(device => !String.IsNullOrEmpty(device.DeviceGuid) &&
                                                              device.DeviceGuid.ToLower().Contains("front"));
                }

                if (CameraIndex == -1)
                {
                    CameraIndex = 0;
                }
            });
        }

        private void SetPlayoutDevice()
        {
            // Runs on the engine loop and reads the UI-bound index and list at that moment.
            if (TestEngineTuple == null)
            {
                return;
            }

            if (EnableSpeaker && SpeakerIndex >= 0 && SpeakerIndex < Speakers.Count)
            {
                var speaker = Speakers[SpeakerIndex];
                string deviceId = speaker.DeviceGuid;
                // A new id is applied, and the Default entry is applied every time, even when it
                // was the last one applied.
                if (!String.Equals(_usedSpeaker, deviceId) || speaker.IsDefault)
                {
                    if (speaker.IsDefault)
                    {
                        TestEngineTuple.SetDefaultPlayoutDevice();
                    }
                    else
                    {
                        TestEngineTuple.SetPlayoutDeviceGuid(deviceId);
                    }
                }

                // After switching, the slider takes the new device's volume from the engine.
                uint volume = 0;
                TestEngineTuple.GetSpeakerVolume(ref volume);
                SpeakerVolume = volume;

                // 记录
                _usedSpeaker = deviceId;
                // The id is saved on every valid call, even when the device did not change.
                DeviceConfig.SetSpeakerId(deviceId);
                DeviceConfig.Save();
            }
            else
            {
                // Reached when speakers are disabled or the index is out of range; clearing makes
                // the next valid selection apply again.
                _usedSpeaker = null;
            }
        }


        private void SetRecordingDevice()
        {
            if (TestEngineTuple == null)
            {
                return;
            }

            if (EnableMicphone && MicphoneIndex >= 0 && MicphoneIndex < Micphones.Count)
            {
                var micphone = Micphones[MicphoneIndex];
                string deviceId = micphone.DeviceGuid;
                // Same rule as for speakers: a new id, or the Default entry, is applied to the
                // engine.
                if (!String.Equals(_usedMicphone, deviceId) || micphone.IsDefault)
                {
                    if (micphone.IsDefault)
                    {
                        TestEngineTuple.SetDefaultRecordingDevice();
                    }
                    else
                    {
                        TestEngineTuple.SetRecordingDeviceGuid(deviceId);
                    }
                }

                // After switching, the slider takes the new microphone's volume from the engine.
                uint volume = 0;
                TestEngineTuple.GetMicVolume(ref volume);
                MicphoneVolume = volume;

                // 记录
                _usedMicphone = deviceId;
                DeviceConfig.SetMicphoneId(deviceId);
                DeviceConfig.Save();
            }
            else
            {
                // Reached when microphones are disabled or the index is out of range; clearing
                // makes the next valid selection apply again.
                _usedMicphone = null;
            }
        }

        private void SetCaptureDevice()
        {
            if (TestEngineTuple == null)
            {
                return;
            }

            if (_cameraCount > 0 &&
                CameraIndex >= 0 && CameraIndex < Cameras.Count)
            {
                string deviceId = Cameras[CameraIndex].DeviceGuid;
                // The preview restarts only on a real change; CameraTestResult is reset to 0
                // first, and StartTestCamera then replaces it with the engine's result.
                if (!String.Equals(_usedCamera, deviceId))
                {
                    CameraTestResult = 0;
                    TestEngineTuple.SetCaptureDeviceGuid(deviceId);
                    StartTestCamera();
                    _usedCamera = deviceId;
                }

                // Unlike the preview, the camera id is saved on every valid call.
                DeviceConfig.SetCameraId(deviceId);
                DeviceConfig.Save();
            }
            else
            {
                _usedCamera = null;
            }
        }

        private void OnSpeakerChanged()
        {
            int devices = 0;
            TestEngineTuple.GetNumOfPlayoutDevices(ref devices);
            // Only the count is compared, so swapping one device for another with the same count
            // does not rebuild the list.
            if (devices == _speakerCount)
            {
                return;
            }

            InitSpeakers();
        }

        private void OnMicphoneChanged()
        {
            int devices = 0;
            TestEngineTuple.GetNumOfRecordingDevices(ref devices);
            if (devices == _micphoneCount)
            {
                return;
            }

            InitMicphones();
        }

        private void OnCameraChanged()
        {
            int devices = TestEngineTuple.GetNumberOfCaptureDevices();
            if (devices == _cameraCount)
            {
                return;
            }

            // Records the camera selected before the refresh so it can be kept if it is still
            // connected.
            string oldDeviceId = String.Empty;
            if (Cameras.Count > 0 && CameraIndex >= 0 && CameraIndex < Cameras.Count)
            {
                oldDeviceId = Cameras[CameraIndex].DeviceGuid;
            }
            RefreshCameras();

            // If the old camera is still valid it is selected again by id, since its list position
            // may have moved. Otherwise the full selection rules in ConfigCameras run.
            if (!String.IsNullOrEmpty(oldDeviceId) && TestEngineTuple.IsCameraValid(oldDeviceId))
            {
                CameraIndex = Cameras.ToList()
                                     .FindIndex(s => s.DeviceGuid == oldDeviceId);
            }
            else
            {
                ConfigCameras();
            }
        }

        #region Test Related

        private void StartTestCamera()
        {
            // Stops any running preview before starting one on the camera at CameraIndex, which
            // must be in range.
            StopTestCamera();
            string deviceId = Cameras[CameraIndex].DeviceGuid;
            CameraTestResult = TestEngineTuple.StartTestCamera(deviceId);
        }

        public void StopTestCamera()
        {
            TestEngineTuple.StopTestCamera();
        }

        public void StartTestSpeaker()
        {
            try
            {
                // Broadcasts a DeviceCheckerStartTestingMicrophoneMessage on the default
                // Messenger, then plays voice.mp3 from the tutor resource folder.
                Messenger.Default.Send(new DeviceCheckerStartTestingMicrophoneMessage());
                string filePath = System.IO.Path.Combine(FileHelper.GetTutorResourceFolder(), "voice.mp3");
                SpeakerTestResult = TestEngineTuple.StartPlayingFileLocally(filePath, true);
                // Any exception is logged; if one is thrown before the last line,
                // IsTestingSpeaker stays false and the button keeps its test text.
                TimerCenter.Add50MsElapsedHandler(UpdateSpeakerOutputLevel);
                SpeakerTestText = CancelTestText;
                IsTestingSpeaker = true;
            }
            catch (Exception ex)
            {
                CommonLogger.Info($"Start speaker test failed: {ex}");
            }
        }

        public void StopTestSpeaker()
        {
            // Does nothing when no test runs, so other methods call it unconditionally. The flag
            // is cleared before the handler is removed, so a tick already in progress skips
            // reading the level.
            if (!IsTestingSpeaker) return;
            IsTestingSpeaker = false;
            TestEngineTuple.StopPlayingFileLocally();
            TimerCenter.Remove50MsElapsedHandler(UpdateSpeakerOutputLevel);
            SpeakerOutputLevel = 0;
            SpeakerTestText = TestText;
        }

        public void StartTestMicphone()
        {
            // Has no guard of its own; OnTestMicphone calls it only when no microphone test is
            // running.
            TestEngineTuple.StartTestMicrophone();
            TimerCenter.Add50MsElapsedHandler(UpdateMicphoneInputLevel);
            MicTestText = CancelTestText;
            IsTestingMicphone = true;
        }

        public void StopTestMicphone()
        {
            // Does nothing when no test runs; the flag is cleared first so a pending tick does
            // nothing.
            if (!IsTestingMicphone) return;
            IsTestingMicphone = false;
            TestEngineTuple.StopTestMicrophone();
            TimerCenter.Remove50MsElapsedHandler(UpdateMicphoneInputLevel);
            MicphoneInputLevel = 0;
            MicTestText = TestText;
        }

        /// <summary>
        /// Runs from the 50 ms timer callback, not the UI thread; the level feeds a progress bar
        /// ranging from 0 to 9.
        /// </summary>
        private void UpdateMicphoneInputLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            if (IsTestingMicphone)
            {
                uint level = 0;
                TestEngineTuple.GetSpeechInputLevel(ref level);
                MicphoneInputLevel = (int) level;
            }
        }

        private void UpdateSpeakerOutputLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            // Does nothing once the speaker test has stopped, so the level stays at the 0 set by
            // StopTestSpeaker.
            if (IsTestingSpeaker)
            {
                uint level = 0;
                TestEngineTuple.GetSpeechOutputLevel(-1, ref level);
                SpeakerOutputLevel = (int) level;
            }
        }

        #endregion
    }
}
