/*
 * Exception for parsing failures, created from a message alone or from a message that wraps the
 * underlying exception.
 */
using System;


using System.Xml.Serialization;


using ZalraNo.Model.Event;
using ZalraNo.Model;

namespace ZalraNo.Parsing
{
    public class CalrevelParsingException : Exception
    {
        public CalrevelParsingException(string message)
            : base(message)
        {

        }
        public CalrevelParsingException(string message, Exception exc)
            : base(message, exc)
        {

        }
    }
}
