/*
 * Holds three string values describing an attachment, each behind a get/set property that stores
 * and returns its private field unchanged.
 */
namespace EVRILIO.UI.Common.NotifyManage
{
    /// <summary>
    /// 附件
    /// </summary>
    class File
    {
        /// <summary>
        /// 上传Id
        /// </summary>
        private string _uploadid;
        /// <summary>
        /// The setter performs no validation, so null or empty values are kept as given.
        /// </summary>
        public string UploadId
        {
            get { return _uploadid; }
            set { _uploadid = value; }
        }
        /// <summary>
        /// 附件名称
        /// </summary>
        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        /// <summary>
        /// 文件大小
        /// </summary>
        private string _filesize;
        /// <summary>
        /// The size is a string, so no unit or numeric range is enforced.
        /// </summary>
        public string FileSize
        {
            get { return _filesize; }
            set { _filesize = value; }
        }
    }
}
