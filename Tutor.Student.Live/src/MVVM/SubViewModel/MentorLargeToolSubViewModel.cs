/*
 * Hosts the mentor's per-team tool panels in a large room, along with the layout values for the
 * tool column. The constructor builds one MentorToolSubViewModel per team from the team service,
 * all sharing one notifier, and records each team's list position. Every proto message is
 * forwarded to all child panels after a mentor enter result, if present, has been used to open the
 * tool and shift the margins. Question-state refreshes and cleanup are fanned out to each child in
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Command;
using ProtoBuf;
using Tutor.Foundation.Interface;
using Tutor.Foundation.Json;
using Tutor.Foundation.Proto;
using Tutor.Foundation.Proto.LargeProto;
using Tutor.Foundation.Service;
using Tutor.Logic.Message;
using Tutor.Logic.ViewModel;
using Tutor.Student.Model;
using Tutor.Student.MVVM.Interface;

namespace Tutor.Student.MVVM.SubViewModel
{
    public class MentorLargeToolSubViewModel : TutorViewModelBase<LargeRoomPageModel>, IProtoMessageHandler,
        IUpdateMentorToolsQuestionStateService
    {
        /// <summary>
        /// Kept in the same order as MentorToolList, so one index addresses both.
        /// </summary>
        public List<TeamVo> Teams { get; } = new List<TeamVo>();
        
        /// <summary>
        /// Maps a team id to its position in MentorToolList, so the third team maps to 2; a
        /// repeated team id would keep the later index.
        /// </summary>
        public Dictionary<int, int> TeamIdMentorToolIndexMap { get; } = new Dictionary<int, int>();
        /// <summary>
        /// A single notifier instance is handed to every child panel.
        /// </summary>
        public MentorLargeNotifierSubViewModel MentorToolNotifier { get; }

        /// <summary>
        /// Starts at 20 and drops to 0 once the mentor tool is opened.
        /// </summary>
        private double _leftMarginWidth = 20;
        
        public MentorLargeToolSubViewModel(IDataModelProvider<LargeRoomPageModel> provider, ITeamService teamService, IMentorNotificationEventHandler notificationEventHandler) : 
            base(provider)
        {
            MentorToolNotifier = new MentorLargeNotifierSubViewModel(provider);

            var index = 0;
            foreach (var teamVo in teamService.Teams)
            {
                var item = new MentorToolSubViewModel(provider, teamVo, MentorToolNotifier, notificationEventHandler);
                MentorToolList.Add(item);
                TeamIdMentorToolIndexMap[teamVo.TeamId] = index++;
                Teams.Add(teamVo);
            }
        }

        /// <summary>
        /// Marked obsolete as an error, so code cannot call it; it builds no child panels.
        /// </summary>
        [Obsolete("Design only", true)]
        public MentorLargeToolSubViewModel() : 
            base(new LargeRoomPageModel())
        {
            
        }

        private bool _openMentorTool;
        public bool OpenMentorTool
        {
            get => _openMentorTool;
            set => Set(() => OpenMentorTool, ref _openMentorTool, value);
        }

        public double LeftMarginWidth
        {
            get => _leftMarginWidth;
            set => Set(() => LeftMarginWidth, ref _leftMarginWidth, value);
        }

        /// <summary>
        /// 是否最小化，宽为0表示最小化，宽为365表示不最小化
        /// </summary>
        private double _mentorToolColumnWidth;

        /// <summary>
        /// Starts at 0, and HideMentorToolCommand switches it between 365 and 0.
        /// </summary>
        public double MentorToolColumnWidth
        {
            get => _mentorToolColumnWidth;
            set => Set(() => MentorToolColumnWidth, ref _mentorToolColumnWidth, value);
        }

        private double _hideMentorToolButtonWidth;
        /// <summary>
        /// 隐藏/显示需要特殊按钮的宽，开启老师组件后才赋值为20，显示出来的一列
        /// </summary>
        public double HideMentorToolButtonWidth
        {
            get => _hideMentorToolButtonWidth;
            set => Set(() => HideMentorToolButtonWidth, ref _hideMentorToolButtonWidth, value);
        }

        private RelayCommand<bool> _hideMentorToolCommand;

        /// <summary>
        /// Created lazily on first access; true maps to a width of 365 and false to 0, and the
        /// false argument is MVVM Light's keepTargetAlive flag.
        /// </summary>
        public RelayCommand<bool> HideMentorToolCommand => _hideMentorToolCommand ??
              (_hideMentorToolCommand = new RelayCommand<bool>((check) =>
              {
                  MentorToolColumnWidth = check ? 365 : 0;
              }, false));

        private int _mentorToolSelectedIndex;

        public int MentorToolSelectedIndex
        {
            get => _mentorToolSelectedIndex;
            set => Set(() => MentorToolSelectedIndex, ref _mentorToolSelectedIndex, value);
        }

        private ObservableCollection<MentorToolSubViewModel> _mentorToolList = new ObservableCollection<MentorToolSubViewModel>();
        public ObservableCollection<MentorToolSubViewModel> MentorToolList
        {
            get => _mentorToolList;
            set => Set(() => MentorToolList, ref _mentorToolList, value);
        }

        #region IMessageHandler

        /// <summary>
        /// The enter result is handled before dispatch so the tool layout is set before the
        /// children see the message; every message, including this one, is then forwarded.
        /// </summary>
        public void OnProtoMessage(ProtoMessage message)
        {
            IExtensible proto = message.ProtoTuple.Proto;
            CommandType commandType = message.CommandType;
            if (commandType == CommandType.LargeMentorEnterResult)
            {
                OnMentorEnterResult((MentorEnterResultProto) proto);
            }

            DispatchProtoMessage(message);
        }
        
        private void OnMentorEnterResult(MentorEnterResultProto proto)
        {
            OnMentorRoomConfig(proto.MentorRoomConfig);
        }
        
        /// <summary>
        /// Acts only when the flag is true; a false flag or a missing config leaves the current
        /// values, so this never closes the tool.
        /// </summary>
        private void OnMentorRoomConfig(MentorRoomConfigProto proto)
        {
            if (proto?.OpenMentorTool == true)
            {
                OpenMentorTool = true;
                LeftMarginWidth = 0;
                HideMentorToolButtonWidth = 20;
            }
        }
        
        private void DispatchProtoMessage(ProtoMessage message)
        {
            foreach (var vm in MentorToolList)
            {
                vm.OnProtoMessage(message);
            }
        }

        #endregion

        #region IUpdateMentorToolsQuestionStateService

        /// <summary>
        /// Each child refreshes its own team's question state.
        /// </summary>
        public void UpdateMentorToolsQuestionState()
        {
            if (MentorToolList == null)
            {
                return;
            }
            foreach (var vm in MentorToolList)
            {
                vm.UpdateTeamQuestionState();
            }
        }

        #endregion
        
        /// <summary>
        /// Child panels are cleaned up before the base cleanup.
        /// </summary>
        public override void Cleanup()
        {
            foreach (var vm in MentorToolList)
            {
                vm.Cleanup();
            }
            base.Cleanup();
        }
    }
}
