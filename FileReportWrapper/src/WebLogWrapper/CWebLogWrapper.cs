/*
 * Gives the program one web-log sender: callers fill a WebLogInfo and pass it to AddUserLog, which
 * only queues it, and a background task started by getInstance formats and sends each entry in
 * queue order. The queue is the state shared between calling threads and that task, and Dispose
 * frees the native log object, which also stops the task. Two enums give the integer codes callers
 * put into the records, with UserOperation values going into OP_ID.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

[assembly: AssemblyVersion("1.0.6562.28944")]
namespace WebLogWrapper {
    /// <summary>
    /// One log record; unset ints go out as 0 and unset strings as empty values, because
    /// MessageLoop converts null with Convert.ToString.
    /// </summary>
    public class WebLogInfo {
        private int op_id;

        private int product_id;

        private int language_id;

        private int site_id;

        private string version;

        private int activity_id;

        private int version_id;

        private string reg_email;

        private string param;

        public int OP_ID {
            get {
                return op_id;
            }
            set {
                op_id = value;
            }
        }

        public int Product_ID {
            get {
                return product_id;
            }
            set {
                product_id = value;
            }
        }

        public int Language_ID {
            get {
                return language_id;
            }
            set {
                language_id = value;
            }
        }

        public int Site_ID {
            get {
                return site_id;
            }
            set {
                site_id = value;
            }
        }

        public string Version {
            get {
                return version;
            }
            set {
                version = value;
            }
        }

        public int Activity_ID {
            get {
                return activity_id;
            }
            set {
                activity_id = value;
            }
        }

        public int Version_ID {
            get {
                return version_id;
            }
            set {
                version_id = value;
            }
        }

        public string Reg_Email {
            get {
                return reg_email;
            }
            set {
                reg_email = value;
            }
        }

        public string Param {
            get {
                return param;
            }
            set {
                param = value;
            }
        }

        public WebLogInfo() {
        }
    }

    public partial class CWebLogWrapper : IDisposable {
        /// <summary>
        /// Native log object from CreateExportObj; MessageLoop keeps running only while it is
        /// non-null.
        /// </summary>
        private unsafe IWebLog* m_pWebLog;

        private bool m_initFlag;

        /// <summary>
        /// The first record ever passed to AddUserLog, which GetWebLogInfo returns.
        /// </summary>
        private WebLogInfo m_WebLogInfo;

        private FileReportWrapper.ReportWrapper m_reportWrapper;

        /// <summary>
        /// Synchronized so callers can Enqueue while MessageLoop dequeues on its own task.
        /// </summary>
        private Queue m_messageQueue;

        private Task m_messageLoopTask;

        private string m_userGUID;

        private string m_userID;

        private static CWebLogWrapper m_instance = null;

        /// <summary>
        /// Guards creation, so that concurrent first calls build one instance and start one loop.
        /// </summary>
        private static Mutex _mut = new Mutex();

        /// <summary>
        /// The first call builds the instance and starts MessageLoop on a task, and later calls
        /// return that same instance. After Dispose it is still returned, but its loop has ended.
        /// </summary>
        public static CWebLogWrapper getInstance() {
            _mut.WaitOne();
            if (null == m_instance) {
                if (null == m_instance) {
                    m_instance = new CWebLogWrapper();
                }

                // Started after the constructor has set up the queue and the native object,
                // because the loop stops at once if m_pWebLog is null.
                m_instance.m_messageLoopTask = Task.Factory.StartNew(m_instance.MessageLoop);
            }

            _mut.ReleaseMutex();
            return m_instance;
        }

        /// <summary>
        /// Queues the record and returns 0 without waiting, so sending happens later on the loop
        /// task. The object itself is queued, so changing it before it is sent changes the line
        /// that goes out.
        /// </summary>
        public int AddUserLog(WebLogInfo logInfo) {
            // Only the first record is kept; a second call leaves m_WebLogInfo unchanged.
            if (m_WebLogInfo == null) {
                m_WebLogInfo = logInfo;
            }

            m_messageQueue.Enqueue(logInfo);
            return 0;
        }

        public string GetUserGuid() {
            return m_userGUID;
        }

        public string GetUserID() {
            return m_userID;
        }

        public WebLogInfo GetWebLogInfo() {
            return m_WebLogInfo;
        }

        private unsafe void Destroy() {
            if (m_pWebLog != null) {
                Module1.DestroyExportObj(m_pWebLog);
            }
        }

        /// <summary>
        /// Only the disposing path frees the native object; nulling the pointer makes a second
        /// Dispose skip the free and ends MessageLoop.
        /// </summary>
        protected virtual unsafe void Dispose(bool disposing) {
            if (disposing) {
                if (m_pWebLog != null) {
                    Module1.DestroyExportObj(m_pWebLog);
                    m_pWebLog = null;
                }
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Result codes from -1 to 9.
    /// </summary>
    public enum RegistrationState {
        REGISTER_RESULT_NONE = -1,
        REGISTER_RESULT_SUCCESS = 0,
        REGISTER_RESULT_CODE_INVALID = 1,
        REGISTER_RESULT_NAME_INVALID = 2,
        REGISTER_RESULT_EXPIRES = 3,
        REGISTER_RESULT_PC_LIMIT = 4,
        REGISTER_RESULT_NO_PERMISSIN = 5,
        REGISTER_RESULT_NET_FAILED = 6,
        REGISTER_RESULT_NO_RECORD = 7,
        REGISTER_RESULT_BLACKLIST = 8,
        REGISTER_RESULT_OTHER = 9
    }

    /// <summary>
    /// Operation codes for WebLogInfo.OP_ID; the cast integer is what appears as op_id, such as
    /// 12225 for USER_OPERATION_DEVICE_NUM.
    /// </summary>
    public enum UserOperation {
        USER_OPERATION_SOFTWARE_DOWNLOAD = 12201,
        USER_OPERATION_SOFTWARE_INSTALL = 12202,
        USER_OPERATION_USER_HARDWARE_INFOMATION = 12203,
        USER_OPERATION_DEVICE_INFO = 12204,
        USER_OPERATION_DEVICE_OS_VERSION = 12205,
        USER_OPERATION_INSTALL_ITUNES = 12206,
        USER_OPERATION_PAUCHASE = 12207,
        USER_OPERATION_REGISTER = 12208,
        USER_OPERATION_REGISTER_SUCCESS = 12209,
        USER_OPERATION_SHARE = 12210,
        USER_OPERATION_FEEDBACK_OPEN = 12211,
        USER_OPERATION_FEEDBACK_SUCCESS = 12212,
        USER_OPERATION_FEEDBACK_FAILED = 12213,
        USER_OPERATION_FEEDBACK_WITH_LOG = 12214,
        USER_OPERATION_FEEDBACK_WITH_DB = 12215,
        USER_OPERATION_ABOUT_LINK = 12216,
        USER_OPERATION_UPDATE_OPEN = 12217,
        USER_OPERATION_UPDATE_REJECT_INSTALL = 12218,
        USER_OPERATION_UPDATE_ACCEPT_INSTALL = 12219,
        USER_OPERATION_UPDATE_DOWNLOAD_STOP = 12220,
        USER_OPERATION_UPDATE_DOWNLOAD_ERROR_RETRY = 12221,
        USER_OPERATION_DEVICE_CONNECT_HELP_OPEN = 12222,
        USER_OPERATION_DEVICE_CONNECT_HELP_CONTACT_US = 12223,
        USER_OPERATION_DEVICE_CONNECT_HELP_REIBOOT = 12224,
        USER_OPERATION_DEVICE_NUM = 12225,
        USER_OPERATION_DEVICE_SWAP = 12226,
        USER_OPERATION_DEVICE_USE_THIRD_DEVICE = 12227,
        USER_OPERATION_DEVICE_NEED_TRUST = 12228,
        USER_OPERATION_DEVICE_DONT_NEED_TRUST = 12229,
        USER_OPERATION_ACCEPT_CLEAN_DATA = 12230,
        USER_OPERATION_REJECT_CLEAN_DATA = 12231,
        USER_OPERATION_SELECT_ALL_DATA = 12232,
        USER_OPERATION_SELECT_CONTACTS = 12233,
        USER_OPERATION_SELECT_MESSAGE = 12234,
        USER_OPERATION_SELECT_CALL_HISTORY = 12235,
        USER_OPERATION_SELECT_NOTE = 12236,
        USER_OPERATION_SELECT_CALENDAR = 12237,
        USER_OPERATION_SELECT_VOICE_NOTE = 12238,
        USER_OPERATION_SELECT_SAFARI_BOOKMARK = 12239,
        USER_OPERATION_SELECT_PHOTO = 12240,
        USER_OPERATION_SELECT_VIDEO = 12241,
        USER_OPERATION_SELECT_MUSIC = 12242,
        USER_OPERATION_SELECT_RINGTONE = 12243,
        USER_OPERATION_SELECT_IBOOK = 12244,
        USER_OPERATION_SELECT_APP = 12245,
        USER_OPERATION_COPY_TRANSFER = 12246,
        USER_OPERATION_BACKUP_RESTORE_TRANSFER = 12247,
        USER_OPERATION_USE_ICAREFONE_APP = 12248,
        USER_OPERATION_TRANSFER_SUCCESS = 12249,
        USER_OPERATION_TRANSFER_FAILED = 12250,
        /// <summary>
        /// These two lie outside the 122xx run, so numbering is not contiguous.
        /// </summary>
        USER_OPERATION_SOFTWARE_OPEN = 10201,
        USER_OPERATION_SOFTWARE_CLOSE = 10202
    }
}
