/*
 * Declares file listing, upload, deletion, existence and download-log calls. Most exchange
 * object-valued dictionaries; the server configuration comes back as a DataTable, and the two
 * writes return int.
 */
using System.Collections.Generic;
using System.Data;

namespace EVRILIO.Interface.Common.FileUpLoad
{
    public interface IFileUpLoadManage
    {
        IDictionary<string, object> DeleteFile(IDictionary<string, object> dic);
        IDictionary<string, object> FileExist(IDictionary<string, object> dic);
        IDictionary<string, object> GetFilesList(IDictionary<string, object> dic);
        /// <summary>
        /// The only member taking a string-valued dictionary, so callers holding object values must
        /// convert them to text.
        /// </summary>
        DataTable GetServerConfig(IDictionary<string, string> dic);
        IDictionary<string, object> GetUploadConfig(IDictionary<string, object> dic);
        IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic);
        IDictionary<string, object> QueryDownloadLog(IDictionary<string, object> dic);
        IDictionary<string, object> QueryInfoByPage(IDictionary<string, object> dic);
        int SavePictureInfo(IDictionary<string, object> dic);
        IDictionary<string, object> UploadFile(IDictionary<string, object> dic);
        int WriteToDownloadLog(IDictionary<string, object> dic);
    }
}
