namespace Tutor.Foundation.Service
{
    /// <summary>
    /// 文件大小显示支持
    /// </summary>
    public interface IFileSizeSpecified
    {
        /// <summary>
        /// 文件字节数
        /// </summary>
        long SizeInBytes { get; }
    }
}
