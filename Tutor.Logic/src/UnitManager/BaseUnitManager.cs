/*
 * Keeps one logic unit per UnitId. Each unit is built lazily from LogicUnitFactory when it is
 * entered, and set to null when it is left, so the next entry gets a fresh instance.
 * LogicUnitIndex tracks the current unit: the id-taking Enter moves it, while the other overloads
 * act on it. The Broken flag blocks entering and silences the error, completion and update
 * handlers.
 */
using System;
using System.Collections.Generic;

using Tutor.Logic.Live;
using Tutor.Logic.Unit;
using Tutor.Logic.Message;

namespace Tutor.Logic.UnitManager
{
    public class BaseUnitManager : IDisposable
    {
        /// <summary>
        /// Set after the first disposing call so that DisposeResource runs at most once.
        /// </summary>
        protected bool _disposed = false;

        /// <summary>
        /// Enter looks up a key with the dictionary indexer, which throws on a missing key, so the
        /// key must already be present, even if it maps to null.
        /// </summary>
        public Dictionary<UnitId, BaseLogicUnit> LogicUnits { get; set; } 
            = new Dictionary<UnitId, BaseLogicUnit>();

        public Dictionary<UnitId, Func<BaseLogicUnit>> LogicUnitFactory { get; set; } 
            = new Dictionary<UnitId, Func<BaseLogicUnit>>();

        public BaseLogicUnit this[UnitId id]
        {
            get { return LogicUnits?[id]; }
        }

        public UnitId LogicUnitIndex { get; set; }

        public BaseCommandDispatcher CommandDispatcher { get; set; }

        public BaseLiveEngineCallbacks LiveEngineCallback { get; set; }

        public bool Broken { get; set; } = false;
        public Action<BaseMessage> CompleteHandler { get; set; }
        public Action<BaseMessage> ErrorHandler { get; set; }
        public Action<BaseMessage> UpdateHandler { get; set; }

        public virtual void Enter(object args, object extra = null)
        {
            if (Broken) return;

            if (LogicUnits[LogicUnitIndex] == null)
            {
                // With no factory registered, the call does nothing and the slot stays null.
                if (!LogicUnitFactory.ContainsKey(LogicUnitIndex)) return;

                LogicUnits[LogicUnitIndex] = LogicUnitFactory[LogicUnitIndex]();

            }

            LogicUnits[LogicUnitIndex].Enter(args, extra);
        }

        public virtual void Leave(object args)
        {
            if (LogicUnits.ContainsKey(LogicUnitIndex))
            {
                // The key is kept with a null value, so a later Enter rebuilds the unit from its
                // factory.
                LogicUnits[LogicUnitIndex] = null;
            }
        }

        public virtual void Enter(object args, UnitId unitId, object extra = null)
        {
            if (Broken) return;

            if (LogicUnits[unitId] == null)
            {
                if (!LogicUnitFactory.ContainsKey(unitId)) return;

                LogicUnits[unitId] = LogicUnitFactory[unitId]();
            }

            // Set only after a unit exists, so an id without a factory leaves the current index
            // unchanged.
            LogicUnitIndex = unitId;

            LogicUnits[unitId].Enter(args, extra);
        }

        public virtual void Leave(object args, UnitId unitId)
        {
            if (LogicUnits.ContainsKey(unitId))
            {
                LogicUnits[unitId] = null;
            }
        }

        ~BaseUnitManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A finalizer call passes false and releases nothing; only Dispose runs
            // DisposeResource.
            if (disposing && !_disposed)
            {
                DisposeResource();

                _disposed = true;
            }
        }

        protected virtual void DisposeResource()
        {
        }

        public virtual void NotifyError(BaseMessage message)
        {
            if (!Broken)
            {
                ErrorHandler?.Invoke(message);
            }
        }

        public virtual void NotifyCompleted(BaseMessage message)
        {
            if (!Broken)
            {
                CompleteHandler?.Invoke(message);
            }
        }

        public virtual void NotifyUpdate(BaseMessage message)
        {
            if (!Broken)
            {
                UpdateHandler?.Invoke(message);
            }
        }

    }
}
