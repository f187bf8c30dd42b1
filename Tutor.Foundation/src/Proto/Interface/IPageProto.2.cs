/*
 * Page contract with a settable Id and read-only type code, resource id and index, and widget
 * configs; ISectionProto and IKeynoteInfoProto hold lists of these.
 */
namespace Tutor.Foundation.Proto.Interface
{
    using System;
    using System.Collections.Generic;
    using Tutor.Foundation.Proto.CommonProto;

    public interface IPageProto
    {
        int Id { get; set; }

        int Type { get; }

        string ResourceId { get; }

        int ResourceIndex { get; }

        List<WidgetConfigProto> WidgetConfig { get; }
    }
}
