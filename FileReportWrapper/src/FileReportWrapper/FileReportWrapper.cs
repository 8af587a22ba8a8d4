/*
 * Two thin holders of native pointers: FileReportWrapper hands out its MFileInfo pointer through
 * Info, and ReportWrapper hands out its sbyte ID pointer through GetID, with Dispose following the
 * usual pattern of suppressing finalization.
 */
using System;

namespace FileReportWrapper {
    public class FileReportWrapper {
        private unsafe MFileInfo* m_pInfo;

        public unsafe MFileInfo* Info {
            get {
                return m_pInfo;
            }
        }
    }

    public class ReportWrapper : IDisposable {
        private unsafe sbyte* m_pID;

        private void Destroy() {
        }

        public unsafe sbyte* GetID() {
            return m_pID;
        }

        protected virtual void Dispose(bool disposing) {
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
