/*
 * A node in the handout tree. It has an int type and name, and read-only lists of pages and
 * subsections. The two insert methods take the insert messages and return a bool.
 */
using System.Collections.Generic;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 小结属性
    /// </summary>
    public interface ISectionProto
    {
        int Id { get; }
        /// <summary>
        /// A plain int, not an enum. ISpeakingSection extends this interface with a SpeakingText.
        /// </summary>
        int Type { get; }
        int OptionCount { get; }
        string Name { get; }

        /// <summary>
        /// 拷贝后的页码的副本
        /// </summary>
        List<IPageProto> PageCopy { get; }

        /// <summary>
        /// 拷贝后的子小节的副本
        /// </summary>
        List<ISectionProto> SubsectionCopy { get; }

        /// <summary>
        /// 添加页码
        /// </summary>
        bool InsertPageAfter(IInsertPageAfterProto proto);

        /// <summary>
        /// 添加节点
        /// </summary>
        bool InsertSubSection(IInsertSectionProto proto);
    }
}
