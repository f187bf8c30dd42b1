/*
 * Backs a device check dialog: it lists the playout, recording and capture devices that the test
 * engine tuple reports, picks the saved or a fallback entry, and pushes that choice to the engine.
 * Assigning SpeakerIndex, MicphoneIndex or CameraIndex queues the matching Set*Device method on
 * EngineLoop. That method applies the device, reads the volume back and persists the id in
 * DeviceConfig. Each Init* method runs stop, refresh and config in that order, and posts list
 * swaps and selection to the UI thread. Speaker and microphone tests are toggled by commands, stop
 * each other first, and poll levels through TimerCenter handlers. Cleanup stops the tests, queues
 * engine destruction and clears counts and last applied ids, so a later InitDevices starts fresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Timers;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Tutor.EngineWrapper;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Thread;
using Tutor.Foundation.Util;
using Tutor.Logic.Live;
using Tutor.Logic.Message;
using Tutor.Logic.Table;
using Tutor.Logic.ViewModel;

namespace Tutor.UI.View
{
    /// <summary>
    /// Its state is touched by UI bindings and posted lambdas, by queued Set*Device calls on
    /// EngineLoop, and by timer ticks that update the levels.
    /// </summary>
    public class DeviceCheckerViewModel : ViewModelBase
    {
        /// <summary>
        /// The tuple is fetched from EngineManager on every access rather than cached, so after
        /// destruction later reads may see another tuple or null. The Set*Device methods and the
        /// volume setters check for null. Refresh*, On*Changed and the test methods call it
        /// directly and need an engine to exist.
        /// </summary>
        private ConcurrentEngineTuple TestEngineTuple => EngineManager.GetTestEngineTuple();

        public DeviceCheckerViewModel()
        {
            Speakers = new ObservableCollection<DeviceItem>();
            Micphones = new ObservableCollection<DeviceItem>();
            Cameras = new ObservableCollection<DeviceItem>();
        }

        /// <summary>
        /// When devices exist, entry 0 of the speaker and microphone lists is DeviceItem.Default,
        /// so list index i+1 maps to engine index i. Camera list indexes match engine indexes one
        /// to one.
        /// </summary>
        public ObservableCollection<DeviceItem> Speakers { get; }
        public ObservableCollection<DeviceItem> Micphones { get; }
        public ObservableCollection<DeviceItem> Cameras { get; }

        /// <summary>
        /// Tests are stopped while the tuple is still reachable, and destruction is only queued on
        /// EngineLoop. The counts and used ids are then reset, so the next InitDevices treats every
        /// device as new and applies it again.
        /// </summary>
        public override void Cleanup()
        {
            StopTestCamera();
            StopTestSpeaker();
            StopTestMicphone();
            if (TestEngineTuple != null && EngineManager.TestEngineTuple != null)
            {
                EngineLoop.RunInLoop(() => EngineManager.Destroy());
            }
            _speakerCount = 0;
            _cameraCount = 0;
            _micphoneCount = 0;
            _usedSpeaker = null;
            _usedCamera = null;
            _usedMicphone = null;
        }

        /// <summary>
        /// These hold engine device counts from the last Refresh*, without the Default or
        /// placeholder entries. On*Changed compares a fresh count against them, and Config* treats
        /// zero or less as no device.
        /// </summary>
        private int _cameraCount;
        private int _micphoneCount;
        private int _speakerCount;

        /// <summary>
        /// Each Init* enumerates through TestEngineTuple at once, so an engine must exist before
        /// this is called.
        /// </summary>
        public void InitDevices()
        {
            InitSpeakers();
            InitMicphones();
            InitCameras();
        }

        /// <summary>
        /// This is the id last pushed to the engine for each kind. Null means nothing is applied,
        /// so the next valid selection reaches the engine.
        /// </summary>
        private string _usedCamera;
        private string _usedSpeaker;
        private string _usedMicphone;

        /// <summary>
        /// The handlers rebuild bound collections and set bound indexes, so they are posted to the
        /// UI thread. Each kind checks its own count, so one call may rebuild any subset of the
        /// three lists.
        /// </summary>
        public void OnDeviceChanged()
        {
            Tutor.Foundation.Util.Logger.CommonLogger.Info("Audio/Video Device Changed");
            UIHelper.RunInUIThread(() =>
            {
                OnSpeakerChanged();
                OnMicphoneChanged();
                OnCameraChanged();
            });
        }

        /// <summary>
        /// The select step relies on the count that the refresh step has just stored in
        /// _speakerCount.
        /// </summary>
        private void InitSpeakers()
        {
            StopTestSpeaker();
            RefreshSpeakers();
            ConfigSpeakers();
        }

        private void InitMicphones()
        {
            StopTestMicphone();
            // The value comes from the stored setting, so the setter sends gain control to the
            // engine but finds nothing new to save.
            EnableAutoVolume = DeviceConfig.MicAutoVolume;

            RefreshMicphones();
            ConfigMicphones();
        }

        private void InitCameras()
        {
            // No test is stopped here. Instead SetCaptureDevice restarts the preview when the
            // selected camera id changes.
            RefreshCameras();
            ConfigCameras();
        }

        private void RefreshSpeakers()
        {
            int count = 0;
            // The list is built in a local variable, so enumeration does not touch the bound
            // collection.
            TestEngineTuple.GetNumOfPlayoutDevices(ref count);
            _speakerCount = count;
            List<DeviceItem> devices = new List<DeviceItem>();
            for (int i = 0; i < count; i++)
            {
                TestEngineTuple.GetPlayoutDeviceName(i, out var name, out var guid);
                devices.Add(new DeviceItem { DeviceName = name, DeviceGuid = guid });
            }

            // Example: three engine devices X, Y and Z give [Default, X, Y, Z] with _speakerCount
            // 3. No devices give one placeholder entry with no DeviceGuid assigned.
            if (count <= 0)
            {
                devices.Add(new DeviceItem { DeviceName = "没有播放设备" });
            }
            else
            {
                devices.Insert(0, DeviceItem.Default);
                uint volume = 0;
                TestEngineTuple.GetSpeakerVolume(ref volume);
                // Assigning through the property also sends the value back to the engine through
                // SetSpeakerVolume.
                SpeakerVolume = volume;
            }
            UIHelper.RunInUIThread(() =>
            {
                Speakers.Clear();
                devices.ForEach(d => Speakers.Add(d));
            });
        }

        private void RefreshMicphones()
        {
            int count = 0;
            TestEngineTuple.GetNumOfRecordingDevices(ref count);
            _micphoneCount = count;
            List<DeviceItem> devices = new List<DeviceItem>();
            for (int i = 0; i < count; i++)
            {
                TestEngineTuple.GetRecordingDeviceName(i, out var name, out var guid);
                devices.Add(new DeviceItem { DeviceGuid = guid, DeviceName = name });
            }

            if (count == 0)
            {
                devices.Add(new DeviceItem { DeviceName = "没有录音设备" });
            }
            else
            {
                devices.Insert(0, DeviceItem.Default);
            }
            UIHelper.RunInUIThread(() =>
            {
                 Micphones.Clear();
                 devices.ForEach(d => Micphones.Add(d));
            });
        }

        /// <summary>
        /// The capture count comes back as a return value rather than through a ref argument, and
        /// no Default entry is inserted.
        /// </summary>
        private void RefreshCameras()
        {
            int count = TestEngineTuple.GetNumberOfCaptureDevices();
            _cameraCount = count;
            List<DeviceItem> devices = new List<DeviceItem>();
            for (int i = 0; i < count; i++)
            {
                TestEngineTuple.GetCaptureDeviceName(i, out var name, out var guid);
                devices.Add(new DeviceItem { DeviceGuid = guid, DeviceName = name });
            }
            if (count <= 0)
            {
                devices.Add(new DeviceItem { DeviceName = "没有安装摄像头" });
            }
            UIHelper.RunInUIThread(() => {
                Cameras.Clear();
                devices.ForEach(d => Cameras.Add(d));
            });
        }

        /// <summary>
        /// This reads the Speakers list rebuilt by the lambda that RefreshSpeakers posted just
        /// before. Every assignment to SpeakerIndex other than -1 queues SetPlayoutDevice.
        /// </summary>
        private void ConfigSpeakers()
        {
            UIHelper.RunInUIThread(() =>
            {
                if (_speakerCount <= 0)
                {
                    EnableSpeaker = false;
                    SpeakerIndex = 0;
                    SpeakerTestResult = -1;
                    return;
                }
                EnableSpeaker = true;
                var speakerId = DeviceConfig.SpeakerId;
                // With no saved id, SpeakerIndex keeps its earlier value. An earlier value other
                // than -1 is therefore kept without queuing a new apply, and only -1 is replaced
                // by 0 below.
                if (!string.IsNullOrEmpty(speakerId))
                {
                    // In [Default, X, Y, Z], a saved id equal to Z's gives 3. A missing device
                    // gives -1, which queues nothing and is then replaced by 0, the Default entry.
                    SpeakerIndex = Speakers.ToList().FindIndex(delegate(DeviceItem device) { return device.DeviceGuid == speakerId; });
                }

                if (SpeakerIndex == -1)
                {
                    SpeakerIndex = 0;
                }
            });
        }

        /// <summary>
        /// Mirrors ConfigSpeakers for recording devices, driving MicphoneIndex and therefore
        /// SetRecordingDevice.
        /// </summary>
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
                var micphoneId = DeviceConfig.MicphoneId;
                if (!string.IsNullOrEmpty(micphoneId))
                {
                    MicphoneIndex = Micphones.ToList().FindIndex(
                        delegate(DeviceItem device) { return device.DeviceGuid == micphoneId; });
                }

                if (MicphoneIndex == -1)
                {
                    MicphoneIndex = 0;
                }
            });
        }

        /// <summary>
        /// Selection runs in three tiers: the saved id, then the first id containing "front" after
        /// lowercasing, then index 0. There is no enable flag, so with no cameras the placeholder
        /// is selected and the test result is set to -1.
        /// </summary>
        private void ConfigCameras()
        {

            UIHelper.RunInUIThread(() =>
            {
                if (_cameraCount <= 0)
                {
                    CameraIndex = 0;
                    CameraTestResult = -1;
                    return;
                }
                var cameraId = DeviceConfig.CameraId;
                if (!string.IsNullOrEmpty(cameraId))
                {
                    CameraIndex =
                        Cameras.ToList()
                            .FindIndex(delegate(DeviceItem device) { return string.Equals(device.DeviceGuid, cameraId); });
                }

                if (CameraIndex == -1)
                {
                    CameraIndex =
                        Cameras.ToList()
                            .FindIndex(
                                delegate(DeviceItem device)
                                {
                                    // The empty check keeps ToLower from being called on an entry
                                    // that has no id.
                                    return
                                        !string.IsNullOrEmpty(device.DeviceGuid) &&
                                        device.DeviceGuid.ToLower().Contains("front");
                                });
                }

                if (CameraIndex == -1)
                {
                    CameraIndex = 0;
                }
            });
        }


        /// <summary>
        /// This runs on EngineLoop and reads EnableSpeaker, SpeakerIndex and Speakers as they are
        /// when the queued call executes, which may be after later UI changes. The range check
        /// covers a list that has since been rebuilt shorter.
        /// </summary>
        private void SetPlayoutDevice()
        {
            if (TestEngineTuple == null)
            {
                return;
            }
            if (EnableSpeaker && SpeakerIndex >= 0 && SpeakerIndex < Speakers.Count)
            {
                var device = Speakers[SpeakerIndex];
                var guid = device.DeviceGuid;
                // A concrete id is pushed only when it differs from _usedSpeaker. The Default
                // entry is pushed on every call, so the engine switches to the default device each
                // time Default is chosen.
                if (!string.Equals(_usedSpeaker, guid) || device.IsDefault)
                {
                    if (device.IsDefault)
                    {
                        TestEngineTuple.SetDefaultPlayoutDevice();
                    }
                    else
                    {
                        TestEngineTuple.SetPlayoutDeviceGuid(guid);
                    }
                }
                // The volume is read back on every valid call, not only after a switch, and
                // assigning SpeakerVolume writes it to the engine again.
                uint volume = 0;
                TestEngineTuple.GetSpeakerVolume(ref volume);
                SpeakerVolume = volume;
                _usedSpeaker = guid;
                // Persisting does not depend on whether the engine was touched, so each queued
                // call ends in a DeviceConfig.Save.
                DeviceConfig.SetSpeakerId(guid);
                DeviceConfig.Save();
            }
            else
            {
                _usedSpeaker = null;
            }
        }

        /// <summary>
        /// Applies the same rules as SetPlayoutDevice to recording devices. Within this file, this
        /// is the only place MicphoneVolume is taken from the engine.
        /// </summary>
        private void SetRecordingDevice()
        {
            if (TestEngineTuple == null)
            {
                return;
            }
            if (EnableMicphone && MicphoneIndex >= 0 && MicphoneIndex < Micphones.Count)
            {
                var device = Micphones[MicphoneIndex];
                var guid = device.DeviceGuid;
                if (!string.Equals(_usedMicphone, guid) || device.IsDefault)
                {
                    if (device.IsDefault)
                    {
                        TestEngineTuple.SetDefaultRecordingDevice();
                    }
                    else
                    {
                        TestEngineTuple.SetRecordingDeviceGuid(guid);
                    }
                }
                uint volume = 0;
                TestEngineTuple.GetMicVolume(ref volume);
                MicphoneVolume = volume;
                _usedMicphone = guid;
                DeviceConfig.SetMicphoneId(guid);
                DeviceConfig.Save();
            }
            else
            {
                _usedMicphone = null;
            }
        }

        /// <summary>
        /// This is gated by _cameraCount rather than an enable flag. A changed id resets
        /// CameraTestResult to 0, switches the engine device and restarts the preview before
        /// _usedCamera is recorded.
        /// </summary>
        private void SetCaptureDevice()
        {
            if (TestEngineTuple == null)
            {
                return;
            }
            if (_cameraCount > 0 && CameraIndex >= 0 && CameraIndex < Cameras.Count)
            {
                var guid = Cameras[CameraIndex].DeviceGuid;

                if (!string.Equals(_usedCamera, guid))
                {
                    CameraTestResult = 0;
                    TestEngineTuple.SetCaptureDeviceGuid(guid);
                    //Do a sync camera starting. 
                    StartTestCamera();
                    _usedCamera = guid;
                }
                // The id is written to DeviceConfig even when the preview was left running
                // unchanged.
                DeviceConfig.SetCameraId(guid);
                DeviceConfig.Save();
            }
            else
            {
                _usedCamera = null;
            }
        }

        /// <summary>
        /// Only the count is compared, so a replaced device with an equal count leaves the list as
        /// it was. A different count reruns the whole of InitSpeakers, which also stops a running
        /// speaker test.
        /// </summary>
        private void OnSpeakerChanged()
        {
            int count = 0;
            TestEngineTuple.GetNumOfPlayoutDevices(ref count);
            if (count == _speakerCount)
            {
                return;
            }
            InitSpeakers();
        }

        private void OnMicphoneChanged()
        {
            int count = 0;
            TestEngineTuple.GetNumOfRecordingDevices(ref count);
            if (count == _micphoneCount)
            {
                return;
            }
            InitMicphones();
        }

        /// <summary>
        /// The selected camera's id is captured before RefreshCameras rebuilds the list. If the
        /// engine still reports that id as valid, the index is looked up by id. Otherwise
        /// ConfigCameras reruns its saved, front and first-entry rules.
        /// </summary>
        private void OnCameraChanged()
        {
            int count = TestEngineTuple.GetNumberOfCaptureDevices();
            if (count == _cameraCount)
            {
                return;
            }
            var oldDeviceId = string.Empty;
            // Without a valid selection, oldDeviceId stays empty, which sends control to
            // ConfigCameras.
            if (Cameras.Count > 0 && CameraIndex >= 0 && CameraIndex < Cameras.Count)
            {
                oldDeviceId = Cameras[CameraIndex].DeviceGuid;
            }
            RefreshCameras();

            if (!string.IsNullOrEmpty(oldDeviceId) && TestEngineTuple.IsCameraValid(oldDeviceId))
            {
                CameraIndex = Cameras.ToList().FindIndex(delegate(DeviceItem s) { return s.DeviceGuid == oldDeviceId; });
            }
            else
            {
                ConfigCameras();
            }
        }

        /// <summary>
        /// SetCaptureDevice calls this only after its range check, so Cameras[CameraIndex] exists.
        /// The engine's return value becomes CameraTestResult.
        /// </summary>
        private void StartTestCamera()
        {
            StopTestCamera();
            var guid = Cameras[CameraIndex].DeviceGuid;
            CameraTestResult = TestEngineTuple.StartTestCamera(guid);
        }

        public void StopTestCamera()
        {
            TestEngineTuple.StopTestCamera();
        }

        private int _selectedTabIndex = -1;

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { Set(() => SelectedTabIndex, ref _selectedTabIndex, value); }
        }

        private int _micphoneIndex = -1;

        /// <summary>
        /// Set raises the change, then SetRecordingDevice is queued for every value except -1,
        /// including an unchanged one, so reassigning the same index queues another save.
        /// </summary>
        public int MicphoneIndex
        {
            get { return _micphoneIndex; }
            set
            {
                Set(() => MicphoneIndex, ref _micphoneIndex, value);
                if (value != -1) EngineLoop.RunInLoop(() => SetRecordingDevice());
            }
        }

        private int _speakerIndex = -1;

        public int SpeakerIndex
        {
            get { return _speakerIndex; }
            set
            {
                Set(() => SpeakerIndex, ref _speakerIndex, value);
                if (value != -1) EngineLoop.RunInLoop(() => SetPlayoutDevice());
            }
        }

        private int _cameraIndex = -1;

        public int CameraIndex
        {
            get { return _cameraIndex; }
            set
            {
                Set(() => CameraIndex, ref _cameraIndex, value);
                if (value != -1) EngineLoop.RunInLoop(() => SetCaptureDevice());
            }
        }

        private int MicphoneTestResult { get; set; } = -1;

        private int SpeakerTestResult { get; set; } = -1;

        private int _cameraTestResult;

        /// <summary>
        /// The value is 0 while a preview is being started and -1 when no camera exists. Otherwise
        /// it holds what StartTestCamera returned from the engine.
        /// </summary>
        public int CameraTestResult
        {
            get { return _cameraTestResult; }
            set { Set(() => CameraTestResult, ref _cameraTestResult, value); }
        }

        public int CameraTestRendererId => 0x200;

        private bool _isTestingMicphone;
        private bool _isTestingSpeaker;
        private int _speakerOutputLevel;
        private int _micphoneInputLevel;
        private double _speakerVolume;
        private double _micphoneVolume;

        public bool IsTestingMicphone
        {
            get { return _isTestingMicphone; }
            set { Set(() => IsTestingMicphone, ref _isTestingMicphone, value); }
        }

        public bool IsTestingSpeaker
        {
            get { return _isTestingSpeaker; }
            set { Set(() => IsTestingSpeaker, ref _isTestingSpeaker, value); }
        }

        public int SpeakerOutputLevel
        {
            get { return _speakerOutputLevel; }
            set { Set(() => SpeakerOutputLevel, ref _speakerOutputLevel, value); }
        }

        public int MicphoneInputLevel
        {
            get { return _micphoneInputLevel; }
            set { Set(() => MicphoneInputLevel, ref _micphoneInputLevel, value); }
        }

        /// <summary>
        /// The cast to uint drops the fraction, so 42.9 is sent as 42. When no tuple exists, the
        /// engine call is skipped but the bound value still changes.
        /// </summary>
        public double SpeakerVolume
        {
            get { return _speakerVolume; }
            set
            {
                Set(() => SpeakerVolume, ref _speakerVolume, value);
                TestEngineTuple?.SetSpeakerVolume((uint) value);
            }
        }

        public double MicphoneVolume
        {
            get { return _micphoneVolume; }
            set
            {
                Set(() => MicphoneVolume, ref _micphoneVolume, value);
                TestEngineTuple?.SetMicVolume((uint) value);
            }
        }

        private bool _enableAutoVolume;
        private bool _enableMicphone;
        private bool _enableSpeaker;

        /// <summary>
        /// Gain control is pushed on every assignment. DeviceConfig is written only when the value
        /// differs from MicAutoVolume: if the stored value is true, toggling to false saves once.
        /// </summary>
        public bool EnableAutoVolume
        {
            get { return _enableAutoVolume; }
            set
            {
                Set(() => EnableAutoVolume, ref _enableAutoVolume, value);
                TestEngineTuple?.SetAgcStatus(EnableAutoVolume);
                if (DeviceConfig.MicAutoVolume == value)
                {
                    return;
                }
                DeviceConfig.SetMicAutoVolume(value);
                DeviceConfig.Save();
            }
        }

        public bool EnableMicphone
        {
            get { return _enableMicphone; }
            set { Set(() => EnableMicphone, ref _enableMicphone, value); }
        }

        public bool EnableSpeaker
        {
            get { return _enableSpeaker; }
            set { Set(() => EnableSpeaker, ref _enableSpeaker, value); }
        }
        #region Speaker and Micphone test

        /// <summary>
        /// The button captions switch between these two strings while a test runs.
        /// </summary>
        private const string TestText = "测试";
        private const string CancelTestText = "取消测试";

        private string _speakerTestText = TestText;
        public string SpeakerTestText
        {
            get { return _speakerTestText; }
            set { Set(() => SpeakerTestText, ref _speakerTestText, value); }
        }

        private string _micTestText = TestText;
        public string MicTestText
        {
            get { return _micTestText; }
            set { Set(() => MicTestText, ref _micTestText, value); }
        }

        private RelayCommand _testSpeakerCommand;
        /// <summary>
        /// The command is created on first read and then reused, so every binding gets the same
        /// instance.
        /// </summary>
        public RelayCommand TestSpeakerCommand
        {
            get { return _testSpeakerCommand ?? (_testSpeakerCommand = new RelayCommand(OnTestSpeaker)); }
        }
        /// <summary>
        /// A second press cancels the test. The other test is stopped before this one starts, so
        /// this command never leaves both running.
        /// </summary>
        private void OnTestSpeaker()
        {
            if (!IsTestingSpeaker)
            {
                //必须要停止Micphone，不然会抖动！
                StopTestMicphone();
                StartTestSpeaker();
            }
            else
            {
                StopTestSpeaker();
            }
        }

        private RelayCommand _testMicphoneCommand;
        public RelayCommand TestMicphoneCommand
        {
            get { return _testMicphoneCommand ?? (_testMicphoneCommand = new RelayCommand(OnTestMicphone)); }
        }
        private void OnTestMicphone()
        {
            if (!IsTestingMicphone)
            {
                //必须要停止Speaker，不然会抖动！
                StopTestSpeaker();
                StartTestMicphone();
            }
            else
            {
                StopTestMicphone();
            }
        }

        /// <summary>
        /// The message is sent before playback starts. IsTestingSpeaker is set last, so an
        /// exception before that point is only logged and leaves the test marked as not running.
        /// </summary>
        public void StartTestSpeaker()
        {
            try
            {
                //准备测试扬声器，告诉麦克风停止测试扬声器。
                //防止扬声器播放影响麦克风录制的声音
                Messenger.Default.Send(new DeviceCheckerStartTestingMicrophoneMessage());
                string audiolFile = Path.Combine(FileHelper.GetTutorResourceFolder(), "voice.mp3");
                SpeakerTestResult = TestEngineTuple.StartPlayingFileLocally(audiolFile, true);
                // The handler is registered before the flag is set, but it checks
                // IsTestingSpeaker, so a tick that comes in between reads nothing.
                TimerCenter.Add50MsElapsedHandler(UpdateSpeakerOutputLevel);
                SpeakerTestText = CancelTestText;
                IsTestingSpeaker = true;
            }
            catch (Exception e)
            {
                Tutor.Foundation.Util.Logger.CommonLogger.Info("Start speaker test failed: " + e);
            }
        }

        /// <summary>
        /// The flag guard lets InitSpeakers, Cleanup and OnTestMicphone call this whether or not a
        /// test runs. Clearing the flag first makes ticks that still fire skip the level read.
        /// </summary>
        public void StopTestSpeaker()
        {
            if (!IsTestingSpeaker)
            {
                return;
            }
            IsTestingSpeaker = false;
            TestEngineTuple.StopPlayingFileLocally();
            TimerCenter.Remove50MsElapsedHandler(UpdateSpeakerOutputLevel);
            SpeakerOutputLevel = 0;
            SpeakerTestText = TestText;
        }

        /// <summary>
        /// Within this file, only OnTestMicphone calls this, and only while IsTestingMicphone is
        /// false.
        /// </summary>
        public void StartTestMicphone()
        {
            TestEngineTuple.StartTestMicrophone();
            TimerCenter.Add50MsElapsedHandler(UpdateMicphoneInputLevel);
            MicTestText = CancelTestText;
            IsTestingMicphone = true;
        }

        public void StopTestMicphone()
        {
            if (!IsTestingMicphone)
            {
                return;
            }
            IsTestingMicphone = false;
            TestEngineTuple.StopTestMicrophone();
            TimerCenter.Remove50MsElapsedHandler(UpdateMicphoneInputLevel);
            MicphoneInputLevel = 0;
            MicTestText = TestText;
        }

        /// <summary>
        /// This runs on each 50 ms tick from TimerCenter on the timer's thread. The engine's uint
        /// level is cast to int for binding.
        /// </summary>
        private void UpdateMicphoneInputLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            if (IsTestingMicphone)
            {
                uint level = 0;
                TestEngineTuple.GetSpeechInputLevel(ref level);
                MicphoneInputLevel = (int)level;
            }
        }

        /// <summary>
        /// Same polling pattern for output, passing -1 as the first argument to the level query.
        /// </summary>
        private void UpdateSpeakerOutputLevel(object source, ElapsedEventArgs elapsedEventArgs)
        {
            if (IsTestingSpeaker)
            {
                uint level = 0;
                //监测全局播放电平
                TestEngineTuple.GetSpeechOutputLevel(-1, ref level);
                SpeakerOutputLevel = (int)level;
            }
        }

        #endregion
    }
}
