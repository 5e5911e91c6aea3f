/*
 * A serializable dictionary from string keys to RecordDataModel values. The protected constructor
 * lets ISerializable-based deserialization rebuild the entries through the base Dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace ZalraNo.Model.Event
{
    [Serializable]
    public class RecordedEventData : Dictionary<String, RecordDataModel>
    {
        public RecordedEventData()
        {
        }

        protected RecordedEventData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
