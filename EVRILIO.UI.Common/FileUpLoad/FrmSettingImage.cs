/*
 * Lets the user pick a PNG, checks its file size and resolution, and previews it. The second
 * button copies the picture under the application folder, uploads it by FTP and records it as the
 * chosen brand's main picture. The brand list is bound to lyCombox21 when the form loads.
 * lyButton1_Click runs UploadFileConfig, which fills the four string fields, and lyButton2_Click
 * reads those fields, so it can only go on after a file has passed the checks. Upload settings,
 * the attachment record and the picture record all go through IFileUpLoadManage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using EVRILIO.Interface.Common;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;

namespace EVRILIO.UI.Common.FileUpLoad
{
    public partial class FrmSettingImage : CYVATRA_BaseForm
    {
        public FrmSettingImage()
        {
            this.InitializeComponent();
        }

        //文件存储类型本地路径
        string fileLocalPath = string.Empty;
        //数据库中文件名
        string fileNameInDB = string.Empty;
        //实际文件名
        string fileRealName = string.Empty;
        //文件后缀名
        string postFix = string.Empty;

        /// <summary>
        /// 图片上传
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyButton1_Click(object sender, EventArgs e)
        {
            UploadFileConfig(lyPictureBox1);
        }

        //生成缩略图        
        public Image MakeThumbnail(string originalImagePath, int width, int height, bool isfull = false)
        {
            // Fits the whole original into width by height and keeps its aspect ratio; when isfull
            // is true it stretches to exactly that size instead. The ratio that overflows decides
            // which side to keep. A 760x200 picture into 610x214 has ratio 3.8, above 2.85, so the
            // width stays 610 and the height becomes 200/760*610 = 160.5, which Convert.ToInt32
            // rounds to 161. A 1000x500 picture has ratio 2, so the height stays 214 and the width
            // becomes 428.
            Image originalImage = Image.FromFile(originalImagePath);
            int towidth = width;
            int toheight = height;
            // x and y stay 0 and ow, oh are the full size, so the source rectangle is always the
            // entire picture and nothing is cropped.
            int x = 0;
            int y = 0;
            int ow = originalImage.Width;
            int oh = originalImage.Height;
            if (!isfull)
            {
                if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight)
                {
                    toheight = Convert.ToInt32((double)originalImage.Height / originalImage.Width * towidth);
                }
                else
                {
                    towidth = Convert.ToInt32((double)originalImage.Width / originalImage.Height * toheight);
                }
            }

            //新建一个bmp图片
            Image bitmap = new System.Drawing.Bitmap(towidth, toheight);

            //新建一个画板
            Graphics g = System.Drawing.Graphics.FromImage(bitmap);

            //设置高质量插值法
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

            //设置高质量,低速度呈现平滑程度
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            //清空画布并以白色背景色填充
            g.Clear(Color.White);

            //在指定位置并且按指定大小绘制原图片的指定部分
            g.DrawImage(originalImage, new Rectangle(0, 0, towidth, toheight),
              new Rectangle(x, y, ow, oh),
              GraphicsUnit.Pixel);
            // The source is disposed once it is drawn, which releases the file it was loaded from;
            // the caller owns the returned bitmap.
            originalImage.Dispose();
            return bitmap;
        }

        /// <summary>
        /// Validates and previews one picture chosen by the user in pbx. Any exception, including
        /// one from reading a file that is not a valid image, is shown through CYVATRA_FrmMsgBox
        /// and does not escape the click handler.
        /// </summary>
        private void UploadFileConfig(LYPictureBox pbx)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                //只获取一个文件名
                ofd.Multiselect = false;
                ofd.Filter = "图片文件(*.png)|*.png";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    if (ofd.FileName == "") return;
                    string filePath = ofd.FileName;
                    FileInfo finfo = new FileInfo(ofd.FileName);
                    // The limit is 2,097,152 bytes; a file of exactly that size is accepted.
                    if (finfo.Length > 1024 * 1024 * 2)    //如果上传文件大于2M
                    {
                        MessageBox.Show("上传文件不能大于2M", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    #region 设置图片预览
                    var image = System.Drawing.Image.FromFile(filePath);
                    // A picture is rejected if either side is over the limit, while 760x360 itself
                    // passes. A rejected file leaves the fields from an earlier accepted file in
                    // place.
                    if (image.Size.Width > 760 || image.Size.Height > 360) //如果分辨率大于760*360
                    {
                        MessageBox.Show("图片分辨率不能超过760*360", "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    // These fields are set only after the size and resolution checks pass, so a
                    // rejected file never becomes the pending upload for lyButton2_Click.
                    fileLocalPath = filePath;
                    fileRealName = ofd.SafeFileName;
                    // postFix is the text after the last dot of the full path, for example "png"
                    // for C:\img\a.png.
                    int indexPostFix = filePath.LastIndexOf('.');
                    postFix = filePath.Substring(indexPostFix + 1);
                    // A picture that fits the preview box is shown as it is. A larger one is
                    // replaced by a thumbnail sized to the box, which is read again from the file
                    // path.
                    if (image.Size.Width > pbx.Width || image.Size.Height > pbx.Height)//如果图片大小大于预览框大小，生成缩略图
                    {
                        image = MakeThumbnail(filePath, pbx.Width, pbx.Height, false);
                    }
                    pbx.Image = image;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                CYVATRA_FrmMsgBox.ShowException(ex);
            }
        }

        /// <summary>
        /// 设置为主图点击按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lyButton2_Click(object sender, EventArgs e)
        {
            // Rejects both no selection (-1) and the entry at index 0.
            if (lyCombox21.SelectedIndex <= 0)
            {
                CYVATRA_FrmMsgBox.Show("请选择要设置的品牌", "信息提示", "");
                return;
            }
            if (fileLocalPath == string.Empty)
            {
                CYVATRA_FrmMsgBox.Show("请选择需要上传的图片", "信息提示", "");
                return;
            }
            // The stored name is a new GUID plus the accepted extension, so repeated uploads of
            // one file get different remote names, while the local copy keeps the user's file
            // name.
            fileNameInDB = StringHelper.GetGUID() + "." + postFix;
            string sourceFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "resources", "login");
            // CreateDirectory does nothing when the folder already exists. The following copy is
            // skipped when the chosen file already is the target, compared by full path and
            // ignoring case, because copying a file onto itself fails; otherwise an older copy
            // with the same name is overwritten.
            Directory.CreateDirectory(sourceFile);
            //图片拷贝到临时目录
            if (!string.Equals(Path.GetFullPath(fileLocalPath), Path.GetFullPath(sourceFile + "/" + fileRealName), StringComparison.OrdinalIgnoreCase)) File.Copy(fileLocalPath, sourceFile + "/" + fileRealName, true);

            //获取FTP信息
            IFileUpLoadManage fileService = ContainerContext.Container.Resolve<IFileUpLoadManage>();
            IDictionary<string, object> paramConfig = EVRILIO.Tools.UIHelper.DictionaryNew.CreateObjectDictionary(false);
            paramConfig.Add("SCENE_CODE", "PICTURE_ATTACHMENT");   //上传配置
            IDictionary<string, object> configResult = fileService.GetUploadConfig(paramConfig);
            DataTable dtConfig = configResult.SafeGet("DataTable") as DataTable;
            if (dtConfig == null || dtConfig.Rows.Count == 0)
            {
                CYVATRA_FrmMsgBox.Show("需要初始化主图设置FTP信息！", "信息提示", "");
                return;
            }
            // Only the first configuration row is used, and the upload stops unless its IS_ENABLE
            // value is "1".
            if (!string.Equals(dtConfig.Rows[0]["IS_ENABLE"].ToString(), "1"))
            {
                CYVATRA_FrmMsgBox.Show("图片上传失败！", "信息提示", "");
                return;
            }

            string ipAddress = dtConfig.Rows[0]["IP"].ToString();
            // If PORT is not integer text, Convert.ToInt32 throws and the click ends here.
            int port = Convert.ToInt32(dtConfig.Rows[0]["PORT"].ToString());
            string user = dtConfig.Rows[0]["FTPUSER"].ToString();
            string pwd = dtConfig.Rows[0]["FTPPWD"].ToString();
            string dir = dtConfig.Rows[0]["DIR"].ToString();
            string sceneName = dtConfig.Rows[0]["SCENE_NAME"].ToString();
            string orgType = dtConfig.Rows[0]["ORGTYPE"].ToString();

            // 初始化
            var ftpweb = new FtpWeb(ipAddress + ":" + port, "", user, pwd);
            // DIR is walked one segment at a time: each folder is made inside the path built so
            // far, then a new FtpWeb points at the deeper path. For "pic/brand", pic is made at
            // the root and str becomes "pic/"; brand is made under it and str ends as
            // "pic/brand/", where the file is uploaded.
            string[] dirs = dir.Split('/'); string str = string.Empty;
            foreach (var item in dirs)
            {
                // An error whose message contains "already" or "File exists" is taken to mean
                // that the folder exists. Any other error is rethrown and ends the click with no
                // database write.
                try { ftpweb.MakeDir(item); }
                catch (Exception ex) { if (!ex.Message.Contains("already") && !ex.Message.Contains("File exists")) throw; }
                str += item + "/";
                ftpweb = new FtpWeb(ipAddress + ":" + port, str, user, pwd);
            }
            //上传文件
            ftpweb.Upload(sourceFile + "/" + fileRealName, fileNameInDB);

            //插入上传附件表
            var tFileUpload = EVRILIO.Tools.UIHelper.DictionaryNew.CreateObjectDictionary(false);
            tFileUpload[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            tFileUpload.Add("LINK_CODE", "1");
            tFileUpload.Add("SCENE_CODE", "PICTURE_ATTACHMENT");
            tFileUpload.Add("AT_FILE_NAME", fileRealName);
            // FILE_SRC holds the FTP folder with its trailing slash and FILE_REAL_NAME holds the
            // GUID name; together they locate the uploaded file.
            tFileUpload.Add("FILE_SRC", str);
            tFileUpload.Add("FILE_SIZE", "22");                                 //文件大小 暂时不使用
            tFileUpload.Add("UPLOAD_EMP", UserBusiInfo.USER_ID);
            tFileUpload.Add("ATTRIBUTE1", lyCombox21.SelectedValue);            //存储品牌值
            tFileUpload.Add("CREATOR", UserBusiInfo.USER_ID);
            tFileUpload.Add("MODIFIER", UserBusiInfo.USER_ID);
            tFileUpload.Add("FILE_REAL_NAME", fileNameInDB);
            var result = fileService.UploadFile(tFileUpload);

            var parameter = new Dictionary<string, object>();
            parameter["BRAND_CODE"] = lyCombox21.SelectedValue;
            parameter["PICTURE_NAME"] = fileNameInDB;
            var iFileLoadService = ContainerContext.Container.Resolve<IFileUpLoadManage>();
            int count = iFileLoadService.SavePictureInfo(parameter);
            // Success is reported only when SavePictureInfo returns a positive count; the
            // attachment record from UploadFile is written either way.
            if (count > 0)
            {
                CYVATRA_FrmMsgBox.Show("主图设置成功", "信息提示", "");
            }
            else
            {
                CYVATRA_FrmMsgBox.Show("主图设置失败", "信息提示", "");
            }
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmSettingImage_Load(object sender, EventArgs e)
        {
            var brandService = ContainerContext.Container.Resolve<IBrandInfo>();
            var result = brandService.GetBrandInfo();
            var dt = (DataTable)result["dt"];
            // Rows.Add fills columns in order, so the brand table needs at least three columns for
            // this extra "-1" entry, which is appended after the rows from the service.
            dt.Rows.Add(new object[] { "-1", "无品牌", "无品牌" });
            lyCombox21.ValueMember = "car_brand_code";
            lyCombox21.DisplayMember = "car_brand_cn";
            BindCombox(lyCombox21, dt, true, "请选择");
        }
    }
}
