/*
 * Runs a background thread that wakes about once a second, walks every message of every campaign
 * in m.Campaigns, and starts sending each enabled message whose StartTime has arrived within the
 * last minute. Repeating tasks then move StartTime forward by TimeStep, and one-shot tasks set
 * Sent so this loop does not start them again. Start must run before Stop, because Stop uses the
 * thread that Start creates.
 */
using System;
using System.Threading;

namespace Mailer
{
    /// <summary>
    /// Планировщик событий
    /// </summary>
    public class Scheduler
    {
        private Thread thread;

        /// <summary>
        /// Запускает планировщика
        /// </summary>
        public void Start()
        {
            thread = new Thread(new ThreadStart(Run));
            thread.Name = "Scheduler";
            // As a background thread, it does not keep the process alive once the foreground
            // threads end.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Останавливает планировщик
        /// </summary>
        public void Stop()
        {
            // Raises ThreadAbortException inside Run; the runtime re-raises it at the end of the
            // outer handler, which ends the thread because the loop has no other exit.
            thread.Abort();
        }

        /// <summary>
        /// Основной цикл работы планировщика
        /// </summary>
        public void Run()
        {
            CampaignMessage message;
            int i;
            // Counts one-second passes; only the first pass (ticks == 1) gets special handling,
            // below.
            int ticks = 0;

            while (true)
            {
                try
                {
                    Thread.Sleep(1000);
                    ticks++;
                    // The counts are read again on every pass, so campaigns or messages added
                    // between passes are picked up.
                    for (i = 0; i < m.Campaigns.Count; i++)
                        for (int j = 0; j < m.Campaigns[i].Messages.Count; j++)
                        {
                          try
                          {
                            message = m.Campaigns[i].Messages[j];
                            if (message.SchedulerTask.Enabled)
                            {
                                DateTime now = DateTime.Now;
                                if (message.SchedulerTask.Repeatedly)
                                {
                                    // On the first pass, or once the due window has passed, the
                                    // next start time is rebuilt before the due check.
                                    if (ticks == 1 || message.SchedulerTask.StartTime.AddMinutes(1) < now)
                                        message.SchedulerTask.CreteNextStartTime();

                                    // Due-window example: StartTime 10:00 and TimeStep one hour; a
                                    // pass at 10:00:30 falls in the window, sends, and moves
                                    // StartTime to 11:00, so later passes in the same minute do
                                    // not send again.
                                    if (message.SchedulerTask.StartTime.AddMinutes(1) >= now)
                                        if (message.SchedulerTask.StartTime <= now)
                                        {
                                            message.Report.Reset();
                                            message.SendType = MessageSendType.Send;
                                            message.StartSend();
                                            message.SchedulerTask.StartTime += message.SchedulerTask.TimeStep;
                                        }
                                }
                                else
                                {
                                    if (message.SchedulerTask.StartTime.AddMinutes(1) >= now)
                                        if (message.SchedulerTask.StartTime <= now)
                                            if (message.SchedulerTask.Sent == false)
                                            {
                                                message.Report.Reset();
                                                message.SendType = MessageSendType.Send;
                                                message.StartSend();
                                                message.SchedulerTask.Sent = true;
                                            }
                                }
                            }
                          }
                          catch (ThreadAbortException)
                          {
                              // Rethrown so that this per-message handler does not report the
                              // abort through Common.ExMgr.Alert and go on to the next message.
                              throw;
                          }
                          catch (Exception ex)
                          {
                              Common.ExMgr.Alert(ex);
                          }
                        }
                }
                catch (ThreadAbortException)
                {
                    // Нормальное завершение работы
                }
                catch (Exception ex)
                {
                    // Any other error is reported, and the while loop continues with the next
                    // pass.
                    Common.ExMgr.Alert(ex);
                }
            }
        }
    }
}
