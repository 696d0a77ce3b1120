/*
 * Services for attachment storage: file-server settings, upload-scene settings, and the upload,
 * download and file-management screen. Each save checks for a duplicate code only when the record
 * is new, stamps USER_ID with the signed-in employee, and runs the update inside
 * ServiceHelper.InTransaction. The management screen reuses the scene service's InitFormInfo for
 * its lookups and file-server list, then adds the brand table.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Common.FileUpLoad;
using EVRILIO.Interface.Common.FileUpLoad;
using EVRILIO.Tools;

namespace EVRILIO.Service.FileUpLoad
{
    /// <summary>附件服务器配置</summary>
    public class FileServerConfigService : IFileServerConfig
    {
        private readonly DFileBaseData da = new DFileBaseData();

        public IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic) { return ServiceHelper.LookupByName("是否启用"); }
        public IDictionary<string, object> QueryInfo(IDictionary<string, object> dic) { return ServiceHelper.Table(da.QueryFileServerConfig(dic)); }

        public IDictionary<string, object> SaveData(IDictionary<string, object> dic)
        {
            // SERVER_M_ID must be present, or this throws KeyNotFoundException. Because of &&, the
            // code check runs only when the id is empty, which means a new server.
            if (dic["SERVER_M_ID"].ToString() == string.Empty && da.CheckFileServerCode(dic) > 0)
            {
                return ServiceHelper.Flag(false, "服务器编码已存在！");
            }
            // USER_ID is added after the duplicate check, and the same dictionary is then handed
            // to the update.
            dic["USER_ID"] = UserBusiInfo.EMP_ID;
            // The callback always returns 1, so the success message does not depend on how many
            // rows the update touched.
            ServiceHelper.InTransaction(tran => { da.UpdateFileServerConfig(dic, tran); return 1; });
            return ServiceHelper.Flag(true, "保存成功！");
        }
    }

    /// <summary>附件场景配置</summary>
    public class FileUpLoadConfigService : IFileUpLoadConfig
    {
        private readonly DFileBaseData da = new DFileBaseData();
        private readonly DFileUpLoad daFile = new DFileUpLoad();

        public IDictionary<string, object> CheckSceneCatalogExist(IDictionary<string, object> dic)
        {
            // SCENE_CATALOG is required, while SCENE_CODE is optional and becomes an empty string
            // when absent.
            bool exist = daFile.SceneCatalogExist(dic["SCENE_CATALOG"].ToString(), dic.ContainsKey("SCENE_CODE") ? dic["SCENE_CODE"].ToString() : string.Empty);
            // Here a true flag means the catalog is already in use.
            return ServiceHelper.Flag(exist, exist ? "目录已被使用" : string.Empty);
        }

        public IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic)
        {
            IDictionary<string, object> result = ServiceHelper.LookupByName("是否启用", "相关模块", "组织类别");
            // A missing UNIQUE_FLAG is filled with a new GUID in the caller's own dictionary, so
            // the caller sees the generated value afterwards.
            if (!dic.ContainsKey(StaticConstant.UNIQUE_FLAG))
            {
                dic[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            }
            // Only enabled file servers are listed, queried with the same unique flag.
            result["文件服务器"] = da.QueryFileServerConfig(new Dictionary<string, object> { { StaticConstant.UNIQUE_FLAG, dic[StaticConstant.UNIQUE_FLAG] }, { "IS_ENABLE", "1" } });
            return result;
        }

        public IDictionary<string, object> QueryInfo(IDictionary<string, object> dic) { return ServiceHelper.Table(da.QueryFileSceneInfo(dic)); }

        public IDictionary<string, object> SaveData(IDictionary<string, object> dic)
        {
            // Unlike the server save, SCENE_ID may be missing; either a missing or an empty id
            // counts as new and triggers the code check.
            if ((!dic.ContainsKey("SCENE_ID") || dic["SCENE_ID"].ToString() == string.Empty) && da.CheckUpLoadSceneCode(dic) > 0)
            {
                return ServiceHelper.Flag(false, "场景编码已存在！");
            }
            dic["USER_ID"] = UserBusiInfo.EMP_ID;
            // As with servers, the returned count is fixed at 1, and the message is always 保存成功！
            // once the transaction call returns.
            ServiceHelper.InTransaction(tran => { da.UpdateFileSceneInfo(dic, tran); return 1; });
            return ServiceHelper.Flag(true, "保存成功！");
        }
    }

    /// <summary>附件上传、下载与管理</summary>
    public class FileUpLoadManageService : IFileUpLoadManage
    {
        private readonly DFileUpLoad da = new DFileUpLoad();

        public IDictionary<string, object> DeleteFile(IDictionary<string, object> dic) { return ServiceHelper.Saved(da.DeleteFile(dic)); }

        public IDictionary<string, object> FileExist(IDictionary<string, object> dic)
        {
            bool exist = da.FileExist(dic);
            return ServiceHelper.Flag(exist, exist ? "文件已存在" : "文件不存在");
        }

        public IDictionary<string, object> GetFilesList(IDictionary<string, object> dic) { return ServiceHelper.Table(da.GetFilesList(dic)); }
        public DataTable GetServerConfig(IDictionary<string, string> dic) { return da.GetServerConfig(dic); }
        public IDictionary<string, object> GetUploadConfig(IDictionary<string, object> dic) { return ServiceHelper.Table(da.GetUploadConfig(dic)); }

        public IDictionary<string, object> InitFormInfo(IDictionary<string, object> dic)
        {
            // Lookups, the file-server list and the unique flag come from the scene service, and
            // the flag may be written into this same dic.
            IDictionary<string, object> result = new FileUpLoadConfigService().InitFormInfo(dic);
            result["品牌信息"] = new Common.BrandInfoService().GetBrandInfo()["dt"];
            return result;
        }

        public IDictionary<string, object> QueryDownloadLog(IDictionary<string, object> dic) { return da.QueryDownloadLog(dic); }
        public IDictionary<string, object> QueryInfoByPage(IDictionary<string, object> dic) { return da.QueryInfoByPage(dic); }
        public int SavePictureInfo(IDictionary<string, object> dic) { return da.SavePictureInfo(dic); }

        public IDictionary<string, object> UploadFile(IDictionary<string, object> dic)
        {
            // After the upload, the file list is queried with the same dictionary and returned
            // under "dt", next to the save result.
            IDictionary<string, object> result = ServiceHelper.Saved(da.UploadFile(dic));
            result["dt"] = da.GetFilesList(dic);
            return result;
        }

        /// <summary>
        /// Parameters are converted to a string dictionary before the download is logged, and the
        /// result is the count the log call returns.
        /// </summary>
        public int WriteToDownloadLog(IDictionary<string, object> dic) { return da.RecordDownloadLog(dic.ToStringDict()); }
    }
}
