/*
 * Runs queued actions one at a time, in the order added, on a single STA thread that starts the
 * first time the class is used. Each queue entry pairs a flag with an action, and an entry with a
 * false flag ends the loop.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using static Tutor.Foundation.Util.Logger;
using DateTime = System.DateTime;

namespace Tutor.Foundation.Thread
{
	public static class EngineLoop
	{

        private static BlockingCollection<Tuple<bool, Action>> EngineLoopCollection { get; set; }

		static EngineLoop()
		{
			SetUpLoop();
			CommonLogger.Info("EngineLoop Start");
		}

		/// <summary>
		/// 如果此线程在等待状态，添加执行函数会中断线程，让线程立马执行加入的函数
		/// 如果此线程没有在等待，添加执行函数只是加入执行队列，并不会影响到运行的函数
		/// </summary>
		/// <param name="action">执行的函数</param>
		public static void RunInLoop(Action action)
		{
            EngineLoopCollection.Add(Tuple.Create(true, action));
		}

		private static void SetUpLoop()
		{
		    EngineLoopCollection = new BlockingCollection<Tuple<bool, Action>>();
			var runLoopCaller = new System.Threading.Thread(() =>
				{      
					while (true)
					{
                        Tuple<bool, Action> t = EngineLoopCollection.Take();
                        // Actions queued before the exit marker still run; any added after it are
                        // never taken.
                        if (!t.Item1) break;
                        try { t.Item2(); }
                        catch (Exception ex) { CommonLogger.Info("EngineLoop action failed: " + ex); }
					}
                    CommonLogger.Info("EngineLoop Exit");
				})
				{
					Name = "Engine_Loop_Caller_Thread"
				};
			// The apartment state must be set before Start.
			runLoopCaller.SetApartmentState(ApartmentState.STA);
			runLoopCaller.Start();
		}

        public static void ExitEngineLoop()
        {
            EngineLoopCollection.Add(Tuple.Create(false, (Action)null));
        }
	}
}
