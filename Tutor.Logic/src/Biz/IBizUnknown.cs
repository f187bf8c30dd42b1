namespace Tutor.Logic.Biz
{
    /// <summary>
    /// 针对业务私有 API 给业务逻辑的接口
    /// </summary>
    public interface IBizUnknown
    {
        BizType Type { get; }

        string Key { get; }

        byte[] Data { get; }
    }
}
