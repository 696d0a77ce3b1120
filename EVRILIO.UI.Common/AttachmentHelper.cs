/*
 * Downloads attachment files over FTP to a folder the user picks, and uploads a local file to an
 * FTP folder built from a scene's server configuration. Every server call goes through one
 * IFileUpLoadManage service, which supplies file lists, upload settings, existence checks and
 * lookup tables and records downloads and uploads. DownLoad and DownloadById load a file list, put
 * its rows in the static rows_waitingToDownload and call PrepareToDownload. PrepareToDownload sets
 * the static directory and progress box, then runs DownLoadFile over those rows. All download
 * state sits in static fields shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRILIO.Interface.Common.FileUpLoad;
using DialogResult = System.Windows.Forms.DialogResult;
using System.Text.RegularExpressions;
using VELTALIX.TEC.Framework.Component.Container;
using System.IO;
using EVRILIO.Tools;
using System.Data;
using EVRILIO.Interface.Common;
using UIHelper = EVRILIO.Tools.UIHelper;

namespace EVRILIO.UI.Common
{
    public class AttachmentHelper
    {
        /// <summary>
        /// Target folder, set only in PrepareToDownload and always ending in exactly one backslash;
        /// DownLoadFile and IsInsideDirectory read it.
        /// </summary>
        static string directory = string.Empty;
        /// <summary>
        /// Resolved once when the class is first used, so every method shares the same service
        /// instance.
        /// </summary>
        private static IFileUpLoadManage iFile = ContainerContext.Container.Resolve<IFileUpLoadManage>();
        /// <summary>
        /// Progress box created for each download run and closed when the loop ends or a transfer
        /// fails.
        /// </summary>
        private static CYVATRA_FrmMsgBox downloadWaitingBox;
        /// <summary>
        /// Rows of the last file list query, set just before PrepareToDownload and cleared once
        /// DownLoadFile finishes its loop.
        /// </summary>
        private static DataRowCollection rows_waitingToDownload;

        private static void PrepareToDownload()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "请选择文件保存的位置";
            // Cancelling returns at once: nothing is downloaded and the stored rows stay until the
            // next query replaces them.
            if (dialog.ShowDialog() != DialogResult.OK)
                return;

            // Trimming and then appending gives one separator either way, e.g. both C:\Files and
            // C:\Files\ become C:\Files\.
            directory = dialog.SelectedPath.TrimEnd('\\') + @"\";
            //准备会话框
            downloadWaitingBox = new CYVATRA_FrmMsgBox();
            downloadWaitingBox.BackColor = System.Drawing.Color.White;
            downloadWaitingBox.SetInformation(string.Format("共{0}个文件，已下载0个文件", rows_waitingToDownload.Count), "正在下载，请稍后...");
            downloadWaitingBox.Show();

            DownLoadFile();
        }

        private static void DownLoadFile()
        {
            int HadDowCount = 0;
            foreach (DataRow row in rows_waitingToDownload)
            {
                string url = row["FILE_SRC"].ToString();
                Match match = Regex.Match(url, @"ftp://(.*?):(\d*?)/(.*)", RegexOptions.IgnoreCase);
                string server = match.Groups[1].Value;
                int port = Convert.ToInt32(match.Groups[2].Value);
                string file = match.Groups[3].Value;
                string fileName = row["AT_FILE_NAME"].ToString();
                string realName = row["FILE_REAL_NAME"].ToString();
                string username = row["SERVER_M_USER"].ToString();
                string password = row["SERVER_M_PAWD"].ToString();
                // A name that resolves outside the chosen folder, such as one containing ..\ or a
                // rooted path, is skipped with no message and is not counted.
                if (!IsInsideDirectory(directory, fileName))
                {
                    continue;
                }
                // Answering No skips the file, so it is neither logged nor counted.
                if (File.Exists(directory.TrimEnd('\\') + "\\" + fileName))
                {
                    DialogResult result = CYVATRA_FrmMsgBox.Show(string.Format("文件 {0} 在本地已经存在，是否覆盖？", fileName), "信息提示", CYVATRA_FrmMsgBox.MyButtons.YesNo, CYVATRA_FrmMsgBox.MyIcon.Question, "");
                    if (result == DialogResult.No)
                    {
                        continue;
                    }
                }
                try
                {
                    FtpWeb ftp;
                    ftp = new FtpWeb(server + ":" + port, file, username, password);
                    //下载文件
                    bool DownCheck = ftp.Download(directory, fileName, realName);
                    // On failure the progress box is closed before the exception leaves the loop.
                    // Files already fetched stay on disk and stay logged.
                    if (DownCheck == false)
                    {
                        downloadWaitingBox.Close();
                        throw new Exception("远程FTP服务器链接失败");
                    }
                }
                catch (Exception ex)
                {
                    downloadWaitingBox.Close();
                    // Only the message is kept. The exception leaves DownLoad or DownloadById to
                    // their caller, and the stored rows are not cleared.
                    throw new Exception(ex.Message);
                }
                // One log entry per file actually written, with a fresh GUID, the row's upload id
                // and link, and the current user.
                IDictionary<string, object> fileInfo = UIHelper.DictionaryNew.CreateObjectDictionary(false);
                fileInfo[StaticConstant.UNIQUE_FLAG] = Guid.NewGuid().ToString();
                fileInfo["UPLOAD_ID"] = row["UPLOAD_ID"].ToString();
                fileInfo["CREATOR"] = UserBusiInfo.USER_ID;
                fileInfo["MODIFIER"] = UserBusiInfo.USER_ID;
                fileInfo["FILE_DIR"] = row["FILE_SRC"].ToString();
                fileInfo["FILE_NAME"] = row["AT_FILE_NAME"].ToString();
                iFile.WriteToDownloadLog(fileInfo);
                HadDowCount++;
                // Counts only downloaded files, e.g. with 3 rows and one skipped the box ends at 2
                // of 3.
                downloadWaitingBox.SetInformation(string.Format("共{0}个文件，已下载{1}个文件", rows_waitingToDownload.Count, HadDowCount), "正在下载，请稍后...");
            }

            // Clearing the collection removes the rows from the queried DataTable itself, so a
            // later run must query again.
            rows_waitingToDownload.Clear();
            downloadWaitingBox.Close();
            // When every row was skipped, the box just closes with no completion message.
            if (HadDowCount > 0)   
                CYVATRA_FrmMsgBox.Show("下载完成", "信息提示", "");
        }

        /// <summary>
        /// Both paths go through Path.GetFullPath, so .. segments are resolved before comparing.
        /// The result must start with the base path, including its trailing separator, and be
        /// longer than it. A sibling such as C:\Files2 or the folder itself therefore fails. The
        /// comparison ignores case, and any exception from an invalid name counts as outside.
        /// </summary>
        private static bool IsInsideDirectory(string baseDir, string fileName)
        {
            try
            {
                string basePath = Path.GetFullPath(baseDir.TrimEnd('\\') + "\\");
                string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
                return fullPath.Length > basePath.Length
                    && fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Calls InitFormInfo again on each call and returns NAME from the first organisation-type
        /// row whose CODE equals the id by ordinal comparison. Returns an empty string when no row
        /// matches.
        /// </summary>
        private static string GetOrgTypeNameById(string orgTypeId)
        {
            IDictionary<string, object> dic = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            IDictionary<string, object> result = iFile.InitFormInfo(dic);
            DataTable dt = (DataTable) result["组织类别"];
            string orgTypeName = string.Empty;
            foreach(DataRow row in dt.Rows)
            {
                if (string.Equals(row["CODE"].ToString(), orgTypeId))
                {
                    orgTypeName = row["NAME"].ToString();
                    break;
                }
            }
            return orgTypeName;
        }

        /// <summary>
        /// Same lookup against the brand table: CAR_BRAND_CN of the first row whose CAR_BRAND_CODE
        /// matches, or an empty string.
        /// </summary>
        private static string GetBrandNameByCode(string brandcode)
        {
            IDictionary<string, object> dic = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            IDictionary<string, object> result = iFile.InitFormInfo(dic);
            DataTable dt = (DataTable)result["品牌信息"];
            foreach(DataRow row in dt.Rows)
            {
                if (string.Equals(row["CAR_BRAND_CODE"].ToString(), brandcode))
                    return row["CAR_BRAND_CN"].ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Lists files by link code with empty scene and brand filters; with no rows only a notice
        /// is shown.
        /// </summary>
        public static void DownLoad(string link_code)
        {
            IDictionary<string, object> dic = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            dic["LINK_CODE"] = link_code;
            dic["SCENE_CODE"] = string.Empty;
            dic["BRAND_CODE"] = string.Empty;
            DataTable dt = ((IDictionary<string, object>)iFile.GetFilesList(dic))["DataTable"] as DataTable;
            if (dt.Rows.Count < 1)
            {
                CYVATRA_FrmMsgBox.Show("没有相关附件", "信息提示", "");
                return;
            }
            rows_waitingToDownload = dt.Rows;
            PrepareToDownload();
        }

        /// <summary>
        /// Same flow as DownLoad, but the list is filtered by a single upload id.
        /// </summary>
        public static void DownloadById(string upload_id)
        {
            IDictionary<string, object> dic = UIHelper.DictionaryNew.CreateObjectDictionary(false);
            dic["UPLOAD_ID"] = upload_id;
            DataTable dt = ((IDictionary<string, object>)iFile.GetFilesList(dic))["DataTable"] as DataTable;
            if (dt.Rows.Count < 1)
            {
                CYVATRA_FrmMsgBox.Show("没有相关附件", "信息提示", "");
                return;
            }
            rows_waitingToDownload = dt.Rows;
            PrepareToDownload();
        }

        //上传附件
        public static string Upload(string brandCode, string linkCode, string sceneCode, string localPath)
        {
            // Returns the new upload id on success. It returns an empty string when the server is
            // disabled or any step throws, so callers detect failure by the empty result.
            try
            {
                IDictionary<string, object> dic = UIHelper.DictionaryNew.CreateObjectDictionary(false);
                string uploadId = StringHelper.GetGUID();

                dic.Add("SCENE_CODE", sceneCode);
                IDictionary<string, object> result = iFile.GetUploadConfig(dic);
                DataTable dt = result.SafeGet("DataTable") as DataTable;
                // Only the first configuration row is used. With no rows, Rows[0] throws and the
                // catch below reports it as an upload failure.
                if (!string.Equals(dt.Rows[0]["IS_ENABLE"].ToString(), "1"))
                {
                    CYVATRA_FrmMsgBox.Show("此文件服务器已关闭，不再提供上传功能", "信息提示", "");
                    return string.Empty;
                }
                #region 目录分离
                string ftpIp = dt.Rows[0]["IP"].ToString();
                int ftpPort = Convert.ToInt32(dt.Rows[0]["PORT"].ToString());
                string ftpUsername = dt.Rows[0]["FTPUSER"].ToString();
                string ftpPassword = dt.Rows[0]["FTPPWD"].ToString();
                string ftpDir = dt.Rows[0]["DIR"].ToString();
                string uploadSceneName = dt.Rows[0]["SCENE_NAME"].ToString();
                string orgType = dt.Rows[0]["ORGTYPE"].ToString();
                bool byBrand = string.Equals(dt.Rows[0]["BYBRAND"].ToString(), "1");
                bool byOrg = string.Equals(dt.Rows[0]["BYORG"].ToString(), "1");
                bool byDate = string.Equals(dt.Rows[0]["BYDATE"].ToString(), "1");

                string brandName = GetBrandNameByCode(brandCode);
                string orgTypeName = GetOrgTypeNameById(orgType);
                // Segments are appended in a fixed order: brand name, organisation-type name, then
                // today's date. For example, DIR att with BYBRAND and BYDATE set gives att/<brand
                // name>/<date>.
                string ftpPath = ftpDir;
                if (byBrand) ftpPath = ftpPath.TrimEnd('/') + "/" + brandName;
                if (byOrg) ftpPath = ftpPath.TrimEnd('/') + "/" + orgTypeName;
                if (byDate) ftpPath = ftpPath.TrimEnd('/') + "/" + DateTime.Today.ToString("yyyy年MM月dd日");
                #endregion
                FtpWeb ftp = new FtpWeb(ftpIp + ":" + ftpPort, "", ftpUsername, ftpPassword);
                string transcoding = "";
                IDictionary<string, object> judgeByFtpPath = UIHelper.DictionaryNew.CreateObjectDictionary(false);
                judgeByFtpPath["FILE_SRC"] = string.Format("ftp://{0}:{1}/{2}", ftpIp, ftpPort, ftpPath);
                judgeByFtpPath["AT_FILE_NAME"] = (new FileInfo(localPath)).Name;
                string isExist = iFile.FileExist(judgeByFtpPath).SafeGet(MessageType.消息返回标记).ToString();
                bool bisExist = string.Equals(isExist, "1");
                if (bisExist) // 已经存在
                {
                    throw new Exception(string.Format("文件 {0} 在FTP服务器中已经存在", judgeByFtpPath["AT_FILE_NAME"]));
                }
                //创建目录
                foreach (string dir in ftpPath.Split('/'))
                {
                    try
                    {
                        ftp.MakeDir(dir);
                    }
                    catch (Exception ex)
                    {
                        // The "already exists" error is matched on the English text "already" or
                        // "File exists" in the message; other errors stop the upload.
                        if (!ex.Message.Contains("already") && !ex.Message.Contains("File exists")) //目录已存在则不处理
                            throw;
                    }
                    //进入目录
                    transcoding = transcoding + dir + "/";
                    ftp = new FtpWeb(ftpIp + ":" + ftpPort, transcoding, ftpUsername, ftpPassword);
                }
                //上传文件
                try
                {
                    bool upCheck = ftp.Upload(localPath);
                    if (upCheck == false)
                        throw new Exception("远程服务器链接失败");                    
                }
                catch (Exception ex)
                {
                    // Rewrapped with only its message; the outer catch then shows it and returns
                    // an empty id.
                    throw new Exception(ex.Message);
                }
                FileInfo info = new FileInfo(localPath);
                IDictionary<string, object> insert = UIHelper.DictionaryNew.CreateObjectDictionary(false);
                dic[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
                dic["LINK_CODE"] = linkCode;
                dic["SCENE_CODE"] = sceneCode;
                dic["AT_FILE_NAME"] = info.Name;
                dic["FILE_REAL_NAME"] = info.Name;
                dic["FILE_SRC"] = string.Format("ftp://{0}:{1}/{2}", ftpIp, ftpPort, ftpPath);
                dic["FILE_SIZE"] = info.Length;
                dic["UPLOAD_EMP"] = UserBusiInfo.USER_ID;
                dic["ATTRIBUTE1"] = sceneCode;
                dic["CREATOR"] = UserBusiInfo.USER_ID;
                dic["MODIFIER"] = UserBusiInfo.USER_ID;
                dic["UPLOAD_ID"] = uploadId;

                IDictionary<string, object> result2 = iFile.UploadFile(dic);
                return uploadId;
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException("上传失败", ex);
                return string.Empty;
            }
        }
    }
}
