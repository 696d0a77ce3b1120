/*
 * Holds a work order's attachments as a list of File items, together with link, brand and scene
 * codes and an integer count.
 */
using System.Collections.Generic;

namespace EVRILIO.UI.Common.NotifyManage
{
    /// <summary>
    /// 工单附件信息
    /// </summary>
    class AttachmentInfo
    {
        #region attribute
        private List<File> _Files;
        private string _LinkCode;
        private string _BrandCode;
        private string _SceneCode;
        /// <summary>
        /// Set on its own; nothing here keeps it equal to Files.Count.
        /// </summary>
        private int _AttCount;
        #endregion

        #region contructor
        public AttachmentInfo()
        {
            // Starts with an empty list, so Files is non-null unless a caller assigns null.
            Files = new List<File>();
        }
        #endregion

        #region property
        /// <summary>
        /// 附件集合
        /// </summary>
        public List<File> Files
        {
            get { return _Files; }
            set { _Files = value; }
        }
        /// <summary>
        /// 单据号
        /// </summary>
        public string LinkCode
        {
            get { return _LinkCode; }
            set { _LinkCode = value; }
        }
        /// <summary>
        /// 品牌CODE
        /// </summary>
        public string BrandCode
        {
            get { return _BrandCode; }
            set { _BrandCode = value; }
        }
        /// <summary>
        /// 场景CODE
        /// </summary>
        public string SceneCode
        {
            get { return _SceneCode; }
            set { _SceneCode = value; }
        }
        /// <summary>
        /// 附件数量
        /// </summary>
        public int AttCount
        {
            get { return _AttCount; }
            set { _AttCount = value; }
        }
        #endregion
    }
}
