/*
 * Describes one downloadable resource file (id, byte length, MD5, creation time) and checks a
 * local file against it. ValidateKeynoteResource compares size first, then the MD5 digest, and
 * turns any exception into false after a warning log.
 */
using Tutor.Foundation.Crypt;
using Tutor.Foundation.Util.Logger;
using System;
using System.IO;

namespace Tutor.Foundation.Json
{
	/// <summary>
	/// 单个文件信息
	/// </summary>
	[Newtonsoft.Json.JsonObject( Newtonsoft.Json.MemberSerialization.OptIn )]
    public class KeynoteResourceItemVo
    {
        [Newtonsoft.Json.JsonProperty(PropertyName ="resourceId",NullValueHandling =Newtonsoft.Json.NullValueHandling.Ignore)]
        public string ResourceId { get; set; }

        /// <summary>
        /// 文件长度（全文为YAML时无效）
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName ="length",NullValueHandling =Newtonsoft.Json.NullValueHandling.Ignore)]
        public int Length { get; set; }

        /// <summary>
        /// MD5校验码（全文为YAML时无效）
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName ="md5",NullValueHandling =Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Md5 { get; set; }

        /// <summary>
        /// 资源文件创建时间戳
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName ="createdTime",NullValueHandling =Newtonsoft.Json.NullValueHandling.Ignore)]
        public long CreatedTime { get; set; }

        /// <summary>
        /// 验证文件信息，当md5为空时认为校验通过
        /// </summary>
        /// <returns>校验结果</returns>
        public bool ValidateKeynoteResource( string fileName )
        {
            // With no digest there is nothing to verify, so the file is accepted without being
            // opened or even checked for existence.
            if ( string.IsNullOrWhiteSpace( Md5 ) )
				return true;
            try
            {
                FileInfo fileInfo = new FileInfo( fileName );
                // Cheap size check before hashing; e.g. Length 1024 against a 1000-byte file
                // returns false without computing MD5.
                if ( fileInfo.Length != Length )
                    return false;
            }
            catch ( Exception e )
            {
                // A file that does not exist lands here, so it reads as a failed check rather than
                // an exception.
                CommonLogger.Warn( e, string.Format( "Unable to get keynote file info: {0}", fileName ) );
                return false;
            }
            try
            {
                // Comparison ignores case, so a digest sent in upper case matches a lower-case
                // computed one.
                if ( !String.Equals( Md5Digest.ComputeFile( fileName ), Md5, StringComparison.CurrentCultureIgnoreCase ) )
                    return false;
            }
            catch ( Exception e )
            {
                CommonLogger.Warn( e, string.Format( "Md5Digest failed: {0}", fileName ) );
                return false;
            }
            return true;
        }
    }
}
