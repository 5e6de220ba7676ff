/*
 * Writes a DataTable as a JSON array of objects, one per row. Each column name becomes a property
 * and each cell's ToString() text becomes a string value, so numbers and dates become strings and
 * DBNull becomes an empty string. Reading JSON back into a table is not supported.
 */
using Newtonsoft.Json;
using System;
using System.Data;

namespace ZK_DAL
{
    public class DataTableConverter : JsonConverter
    {
        /// <summary>
        /// 重写JsonConverter中的CanConvert方法 返回类型是否能转换【非常的作用】不能删除
        /// </summary>
        /// <param name="objectType">类型</param>
        /// <returns>返回值，表示是否能序列化</returns>
        public override bool CanConvert(Type objectType)
        {
            // IsAssignableFrom also matches types derived from DataTable, so they use this
            // converter as well.
            return typeof(DataTable).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// 重写JsonConverter中的WriteJson方法，转换成json文本的重写JsonConverter中的WriteJson方法
        /// </summary>
        /// <param name="writer">writer</param>
        /// <param name="value">value</param>
        public override void WriteJson(JsonWriter writer,Object value, JsonSerializer serializer)
        {
            // Only writing is supported; ReadJson throws and CanRead is false.
            DataTable dt = (DataTable)value;
            writer.WriteStartArray();
            foreach (DataRow currRow in dt.Rows)
            {
                writer.WriteStartObject();
                foreach (DataColumn currCol in dt.Columns)
                {
                    writer.WritePropertyName(currCol.ColumnName);
                    // Values go through ToString(), so the text of numbers and dates follows the
                    // current culture.
                    writer.WriteValue(currRow[currCol].ToString());
                }
                writer.WriteEndObject();
            }
            writer.WriteEndArray();
        }

        public override bool CanRead
        {
            get { return false; }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException("DataTableConverter only writes JSON.");
        }
    }
}
