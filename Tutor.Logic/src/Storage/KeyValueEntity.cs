/*
 * A stored key and string-value pair with an integer id and a timestamp.
 */
using System;
using Tutor.Foundation.Interface;

namespace Tutor.Logic.Storage
{
    public class KeyValueEntity : IHasId
    {
        public int Id { get; set; }
        public string Key { get; set; }

        public string Value { get; set; }

        public DateTime TimeStamp { get; set; }
    }
}
