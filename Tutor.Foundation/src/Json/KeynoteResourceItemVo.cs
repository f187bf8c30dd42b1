/*
 * Describes a downloaded slide resource by its id, expected byte length, checksum and creation
 * time, and checks a local file against those values. The check runs in a fixed order: a missing
 * checksum accepts at once, then the file size is compared, then the file is hashed, so the cheap
 * size test rejects a wrong file before the whole file has to be read.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using GalaSoft.MvvmLight;
using Tutor.Foundation.Crypt;
using Tutor.Foundation.Util;

namespace Tutor.Foundation.Json
{
    [JsonObject(MemberSerialization.OptIn)]
    public class KeynoteResourceItemVo : ObservableObject
    {

        #region Member_Field

        private string _ResourceId;

        private int _Length;

        private string _Md5;

        private long _CreatedTime;

        #endregion

        #region Member_Functions

        /// <returns>"ResourceId", "string", null /data/ "资源Id"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "resourceId")]
        public string ResourceId
        {
            get
            {
				return this._ResourceId;
            }
            set {
				this.Set(ref this._ResourceId, value, "ResourceId");
            }
        }

        /// <returns>"Length", "int32", null /data/ "文件长度"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "length")]
        public int Length
        {
            get
            {
				return this._Length;
            }
            set {
				this.Set(ref this._Length, value, "Length");
            }
        }

        /// <returns>"Md5", "string", null /data/ "文件校验值"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "md5")]
        public string Md5
        {
            get
            {
				return this._Md5;
            }
            set {
				this.Set(ref this._Md5, value, "Md5");
            }
        }

        /// <returns>"CreatedTime", "int64", null /data/ "创建时间"</returns>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName = "createdTime")]
        public long CreatedTime
        {
            get
            {
				return this._CreatedTime;
            }
            set {
				this.Set(ref this._CreatedTime, value, "CreatedTime");
            }
        }

        #endregion

        /// <summary>
        /// 校验本地课件文件的长度和校验值
        /// </summary>
        public bool ValidateKeynoteResource(string fileName)
        {
            // With an empty or whitespace Md5 the file is accepted without touching the disk, even
            // when the file does not exist.
            if (string.IsNullOrWhiteSpace(Md5))
            {
                return true;
            }

            try
            {
                // FileInfo.Length throws when the file is missing, which lands in the catch below
                // and rejects it. Example: Length 1024 against a 1000-byte file returns false.
                FileInfo fileInfo = new FileInfo(fileName);
                if (fileInfo.Length != Length)
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.CommonLogger.Warn(ex, "Unable to get keynote file info: " + fileName);
                return false;
            }

            try
            {
                // The comparison ignores letter case, so a stored "AB12" matches a computed
                // "ab12".
                if (!string.Equals(Crypt.Md5.ComputeFile(fileName), Md5, StringComparison.CurrentCultureIgnoreCase))
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An error while hashing is logged and the file is rejected, even though its size
                // has already matched.
                Logger.CommonLogger.Warn(ex, "Md5Digest failed: " + fileName);
                return false;
            }

            return true;
        }

    }

}
