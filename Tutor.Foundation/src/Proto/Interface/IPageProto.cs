/*
 * One handout page: its id, an int type, the resource it comes from with an index into that
 * resource, and its widget configs.
 */
using System.Collections.Generic;
using Tutor.Foundation.Proto.CommonProto;

namespace Tutor.Foundation.Proto.Interface
{
    /// <summary>
    /// 讲义页码属性
    /// </summary>
    public interface IPageProto
    {
        /// <summary>
        /// 页码 Id
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// 页码类型
        /// </summary>
        int Type { get; set; }

        /// <summary>
        /// 页码的资源 Id
        /// </summary>
        string ResourceId { get; set; }

        /// <summary>
        /// 页码 index
        /// </summary>
        int ResourceIndex { get; set; }
        
        /// <summary>
        /// Has only a getter, unlike the other members. IRoomConfigProto.GlobalWidgetConfig is the
        /// room-wide list of the same type.
        /// </summary>
        List<WidgetConfigProto> WidgetConfig { get; }
    }
}
