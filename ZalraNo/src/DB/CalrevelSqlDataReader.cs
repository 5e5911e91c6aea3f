using System;
using System.Text;

namespace ZalraNo.DB
{
    using System.Data.SqlClient;

    /// <summary>
    /// SQL Reader
    /// </summary>
    public class CalrevelSqlDataReader
    {
        /// <summary>
        /// The sql reader
        /// </summary>
        private SqlDataReader baseReader;

        /// <summary>
        /// Initializes a new instance of the <see cref="CalrevelSqlDataReader" /> class.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public CalrevelSqlDataReader(SqlDataReader reader)
        {
            this.baseReader = reader;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>The value at the column</returns>
        public object GetValue(int col)
        {
            return this.baseReader.GetValue(col);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>The value at the column</returns>
        public object GetValue(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            return this.baseReader.GetValue(col);
        }

        /// <summary>
        /// Gets the int16.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>an int16 valid or not</returns>
        public short GetInt16(int col)
        {
            object value = this.baseReader.GetValue(col);
            // A null value returns short.MinValue, so a stored -32768 cannot be told apart from
            // null.
            if (value == DBNull.Value)
            {
                return short.MinValue;
            }

            return this.baseReader.GetInt16(col);
        }

        /// <summary>
        /// Gets the int16.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>an int16 valid or not</returns>
        public short GetInt16(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                return short.MinValue;
            }

            return this.baseReader.GetInt16(col);
        }

        /// <summary>
        /// Gets the int16 as bool.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>a bool valid or not</returns>
        public bool GetInt16AsBool(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                return false;
            }

            // Any value other than zero is true, and null is false.
            if (this.baseReader.GetInt16(col) != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the int16 as bool.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>a bool valid or not</returns>
        public bool GetInt16AsBool(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                return false;
            }

            if (this.baseReader.GetInt16(col) != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the int32.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>an int valid or not</returns>
        public int GetInt32(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // A null value returns int.MinValue, so that value cannot be told apart from a
                // real one.
                return int.MinValue;
            }

            return this.baseReader.GetInt32(col);
        }

        /// <summary>
        /// Gets the int32.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>an int valid or not</returns>
        public int GetInt32(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                return int.MinValue;
            }

            return this.baseReader.GetInt32(col);
        }

        /// <summary>
        /// Gets the int64.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>an long valid or not</returns>
        public long GetInt64(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // Null is reported as long.MinValue.
                return long.MinValue;
            }

            return this.baseReader.GetInt64(col);
        }

        /// <summary>
        /// Gets the int64.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>an long valid or not</returns>
        public long GetInt64(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                return long.MinValue;
            }

            return this.baseReader.GetInt64(col);
        }

        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>a string valid or not</returns>
        public string GetString(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // Null and an empty string both come back as an empty string.
                return string.Empty;
            }

            return this.baseReader.GetString(col);
        }

        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>a string valid or not</returns>
        public string GetString(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                return string.Empty;
            }

            return this.baseReader.GetString(col);
        }

        /// <summary>
        /// Gets the byte.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>a byte valid or not</returns>
        public byte GetByte(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // Null returns 0, the same as a stored zero byte.
                return byte.MinValue;
            }

            return this.baseReader.GetByte(col);
        }

        /// <summary>
        /// Gets the byte.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>a byte valid or not</returns>
        public byte GetByte(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                return byte.MinValue;
            }

            return this.baseReader.GetByte(col);
        }

        /// <summary>
        /// Gets the date time.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>a datetime valid or not</returns>
        public DateTime GetDateTime(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // Null is reported as DateTime.MinValue.
                return DateTime.MinValue;
            }

            return this.baseReader.GetDateTime(col);
        }

        /// <summary>
        /// Gets the date time.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>a datetime valid or not</returns>
        public DateTime GetDateTime(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                return DateTime.MinValue;
            }

            return this.baseReader.GetDateTime(col);
        }

        /// <summary>
        /// Gets the boolean.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>a bool valid or not</returns>
        public bool GetBoolean(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // Null reads as false.
                return false;
            }

            return this.baseReader.GetBoolean(col);
        }

        /// <summary>
        /// Gets the boolean.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>a bool valid or not</returns>
        public bool GetBoolean(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                return false;
            }

            return this.baseReader.GetBoolean(col);
        }

        /// <summary>
        /// Gets the double.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>a double valid or not</returns>
        public double GetDouble(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // Null reads as NaN, so callers should test with double.IsNaN, because NaN never
                // compares equal to anything, itself included.
                return double.NaN;
            }

            return this.baseReader.GetDouble(col);
        }

        /// <summary>
        /// Gets the double.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>a double valid or not</returns>
        public double GetDouble(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);

            return this.GetDouble(col);
        }

        /// <summary>
        /// Gets the float.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>a float valid or not</returns>
        public float GetFloat(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // Null reads as NaN. Test with float.IsNaN.
                return float.NaN;
            }

            return this.baseReader.GetFloat(col);
        }

        /// <summary>
        /// Gets the float.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>a float valid or not</returns>
        public float GetFloat(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            return this.GetFloat(col);
        }

        /// <summary>
        /// Gets the decimal.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <returns>a decimal valid or not</returns>
        public decimal GetDecimal(int col)
        {
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // Null is reported as decimal.MinValue.
                return decimal.MinValue;
            }

            return this.baseReader.GetDecimal(col);
        }

        /// <summary>
        /// Gets the decimal.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>a decimal valid or not</returns>
        public decimal GetDecimal(string columnName)
        {
            int col = this.baseReader.GetOrdinal(columnName);
            return this.GetDecimal(col);
        }

        /// <summary>
        /// Gets the U long.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>a long valid or not</returns>
        public ulong GetULong(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value == DBNull.Value)
            {
                // Null returns 0. The signed value is reinterpreted, so -1 comes back as
                // ulong.MaxValue.
                return 0;
            }

            return (ulong)this.baseReader.GetInt64(col);
        }

        /// <summary>
        /// Gets the BLOB.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>a binary valid or not</returns>
        public byte[] GetBlob(string strColName)
        {
            int col = this.baseReader.GetOrdinal(strColName);
            object value = this.baseReader.GetValue(col);
            if (value != DBNull.Value)
            {
                // Calling with a null buffer returns the total length, and the data is then
                // fetched in a second call.
                long dataLength = this.baseReader.GetBytes(col, 0, null, 0, 0);
                if (dataLength > 0)
                {
                    byte[] data = new byte[dataLength];
                    this.baseReader.GetBytes(col, 0, data, 0, data.Length);
                    return data;
                }
            }

            // Both a null value and a zero-length value return null.
            return null;
        }

        /// <summary>
        /// Gets the ordinal.
        /// </summary>
        /// <param name="strColName">Name of the STR col.</param>
        /// <returns>an int valid or not</returns>
        public int GetOrdinal(string strColName)
        {
            return this.baseReader.GetOrdinal(strColName);
        }

        /// <summary>
        /// Gets a value indicating whether this instance has rows.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has rows; otherwise, <c>false</c>.
        /// </value>
        public bool HasRows
        {
            get
            {
                return this.baseReader.HasRows;
            }
        }

        /// <summary>
        /// Reads this instance.
        /// </summary>
        /// <returns>True if any data was read</returns>
        public bool Read()
        {
            return this.baseReader.Read();
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public void Close()
        {
            this.baseReader.Close();
        }
    }
}
