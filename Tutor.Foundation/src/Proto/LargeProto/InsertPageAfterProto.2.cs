/*
 * Defines the two protobuf-net messages of a page-insertion exchange. InsertPageAfterProto is the
 * request: the page to insert, the id of the page it follows, a request id and an optional stroke
 * flag. InsertPageResultProto is the reply: the same request id, an integer result and an optional
 * new page id. Optional scalars live in nullable fields, so "not set" is distinct from 0 or false,
 * and a Specified/ShouldSerialize/Reset trio per optional field lets protobuf-net leave unset
 * values off the wire. Each class also keeps an extension object for fields it does not recognise.
 */
namespace Tutor.Foundation.Proto.LargeProto {
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    
    
    /// <summary>
    /// 请求IOMS在指定页后插入新页
    /// </summary>
    [System.Serializable()]
    [ProtoBuf.ProtoContractAttribute(Name="InsertPageAfterProto")]
    [ProtoLogging(new string[] { "CurrentPageId", "RequestId" })]
    public class InsertPageAfterProto : ProtoBuf.IExtensible, Tutor.Foundation.Proto.Interface.IInsertPageAfterProto {
        
        // Written with ZigZag encoding, so a negative id stays a short varint instead of taking
        // ten bytes.
        private int _currentPageId;
        
        private Tutor.Foundation.Proto.LargeProto.PageProto _page;
        
        private int _requestId;
        
        // Null means the flag was never set and is not written; the WithStroke getter still
        // reports false in that case.
        private bool? _withStroke;
        
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// 当前页ID
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(1, IsRequired=true, Name="current_page_id", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int CurrentPageId {
            get {
                return this._currentPageId;
            }
            set {
                this._currentPageId = value;
            }
        }
        
        /// <summary>
        /// 新页数据
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(2, IsRequired=true, Name="page", DataFormat=ProtoBuf.DataFormat.Default)]
        public Tutor.Foundation.Proto.LargeProto.PageProto Page {
            get {
                return this._page;
            }
            set {
                this._page = value;
            }
        }
        
        /// <summary>
        /// 请求ID
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(3, IsRequired=true, Name="request_id", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int RequestId {
            get {
                return this._requestId;
            }
            set {
                this._requestId = value;
            }
        }
        
        /// <summary>
        /// 新页是否带笔迹
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(4, IsRequired=false, Name="with_stroke", DataFormat=ProtoBuf.DataFormat.Default)]
        public bool WithStroke {
            get {
                return this._withStroke ?? default(bool);
            }
            set {
                this._withStroke = value;
            }
        }
        
        // This setter is the only way back to "absent". It acts only when the requested state
        // differs from the current one. From null, setting true stores the getter's current value,
        // false. From a stored value, setting false nulls it. Setting true on an existing value
        // keeps it.
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.ComponentModel.Browsable(false)]
        public bool WithStrokeSpecified {
            get {
                return this._withStroke != null;
            }
            set {
                if (value == (this._withStroke == null)) {
                    this._withStroke = value ? this.WithStroke : ((bool?)(null));
                }
            }
        }
        
        // protobuf-net finds ShouldSerialize and Reset methods by name, so these private methods
        // are used even though nothing here calls them.
        private bool ShouldSerializeWithStroke() {
            return this.WithStrokeSpecified;
        }
        
        private void ResetWithStroke() {
            this.WithStrokeSpecified = false;
        }
        
        // Hands protobuf-net a store that is created only on request; it holds unknown fields read
        // during deserialisation so they can be written back out.
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        #region Explicitly Interface Implementation
        // Returns the same PageProto instance typed as IPageProto, with no copy, so changes made
        // through the interface reach this message.
        Tutor.Foundation.Proto.Interface.IPageProto Tutor.Foundation.Proto.Interface.IInsertPageAfterProto.Page{
            get {
                return this._page;
            }
        }
        #endregion
    }
    
    /// <summary>
    /// IOMS返回的插入新页的结果
    /// </summary>
    [System.Serializable()]
    [ProtoBuf.ProtoContractAttribute(Name="InsertPageResultProto")]
    public class InsertPageResultProto : ProtoBuf.IExtensible {
        
        private int _requestId;
        
        private int _result;
        
        /// <summary>
        /// When null, page_id is left off the wire and PageId reads as 0; check PageIdSpecified to
        /// tell "no page id" from a real id 0.
        /// </summary>
        private int? _pageId;
        
        private ProtoBuf.IExtension extensionObject;
        
        /// <summary>
        /// 请求ID
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(1, IsRequired=true, Name="request_id", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int RequestId {
            get {
                return this._requestId;
            }
            set {
                this._requestId = value;
            }
        }
        
        /// <summary>
        /// 操作结果
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(2, IsRequired=true, Name="result", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int Result {
            get {
                return this._result;
            }
            set {
                this._result = value;
            }
        }
        
        /// <summary>
        /// 新页ID
        /// </summary>
        [ProtoBuf.ProtoMemberAttribute(3, IsRequired=false, Name="page_id", DataFormat=ProtoBuf.DataFormat.ZigZag)]
        public int PageId {
            get {
                return this._pageId ?? default(int);
            }
            set {
                this._pageId = value;
            }
        }
        
        /// <summary>
        /// Same rule as WithStrokeSpecified: setting true on an absent id stores 0, and setting
        /// false clears it.
        /// </summary>
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [System.ComponentModel.Browsable(false)]
        public bool PageIdSpecified {
            get {
                return this._pageId != null;
            }
            set {
                if (value == (this._pageId == null)) {
                    this._pageId = value ? this.PageId : ((int?)(null));
                }
            }
        }
        
        private bool ShouldSerializePageId() {
            return this.PageIdSpecified;
        }
        
        private void ResetPageId() {
            this.PageIdSpecified = false;
        }
        
        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
