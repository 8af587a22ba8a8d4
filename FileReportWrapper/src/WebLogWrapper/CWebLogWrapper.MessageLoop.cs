/*
 * Builds the single CWebLogWrapper and runs its sender loop, which turns each queued WebLogInfo
 * into one name=value line joined by "&" and hands it to SendLog, with the user's GUID and ID
 * appended.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading;

namespace WebLogWrapper {
    public partial class CWebLogWrapper {
        /// <summary>
        /// Private, so only getInstance builds it; the user GUID and ID are read once here and
        /// reused for every line.
        /// </summary>
        private unsafe CWebLogWrapper() {
            m_pWebLog = Module1.CreateExportObj();
            m_messageQueue = Queue.Synchronized(new Queue());
            m_userGUID = Module1.GetUserGuid();
            m_userID = Module1.GetUserID();
        }

        private unsafe void MessageLoop() {
            string[] names = { "op_id", "product_id", "language_id", "site_id", "version", "activity_id", "version_id", "reg_email", "param", "user_guid", "user_id" };
            // The loop ends once Dispose sets m_pWebLog to null, and entries still queued then
            // stay unsent; an empty queue is checked again every 100 ms.
            while (m_pWebLog != null) {
                if (m_messageQueue.Count == 0) {
                    Thread.Sleep(100);
                    continue;
                }

                WebLogInfo info = (WebLogInfo)m_messageQueue.Dequeue();
                object[] values = { info.OP_ID, info.Product_ID, info.Language_ID, info.Site_ID, info.Version, info.Activity_ID, info.Version_ID, info.Reg_Email, info.Param, m_userGUID, m_userID };
                // Names and values pair by index, 11 each; Convert.ToString turns null into "",
                // and EscapeDataString turns "&" into %26, so Param "a&b" gives param=a%26b.
                Module1.SendLog(m_pWebLog, string.Join("&", names.Select((name, i) => name + "=" + Uri.EscapeDataString(Convert.ToString(values[i])))));
            }
        }
    }
}
