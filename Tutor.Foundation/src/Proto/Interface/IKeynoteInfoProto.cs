using System.Collections.Generic;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 讲义对象
    /// </summary>
    public interface IKeynoteInfoProto
    {
        /// <summary>
        /// 讲义 Id
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// 讲义的小节列表
        /// </summary>
        List<ISectionProto> SectionCopy { get; }

        /// <summary>
        /// 页码下的讲义小节对象
        /// </summary>
        Dictionary<int, ISectionProto> PageToSections { get; }

        /// <summary>
        /// 讲义页码的拷贝，不对内部对象的引用进行访问
        /// </summary>
        List<IPageProto> PagesCopy { get; }
    }
}
