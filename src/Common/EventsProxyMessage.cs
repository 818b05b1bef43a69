/*
 * Represents one proxy message: a handler id, a message id, a data type tag and the data held as
 * text. Serialize writes these as four ";"-separated fields, and Deserialize reads them back. Each
 * typed SetData call sets the tag and a text form of the value, and the matching Get call parses
 * that text again. Arrays and key/value parameters go through StringArrayConverter as escaped
 * "&"-terminated entries.
 */
namespace PelsaLio.Common
{
	using System.Collections.Generic;
	using System;
	using System.Globalization;
	using System.Text;
	
	public class EventsProxyMessage
	{
		public const string MESSAGE_PARAMETERS_SPLITTER = ";";

		public enum EDataType
		{
			STRING,
			STRINGS_ARRAY,
			INT,
			FLOAT,
			LONG,
			BOOL,
			PARAMETERS
		}

		protected string handlerId;
		protected string messageId;
		protected EDataType dataType;
		protected string data;

		public EventsProxyMessage(String handlerId)
		{
			SetHandlerId(handlerId);
		}

		public EventsProxyMessage(String handlerId, String messageId)
		{
			SetHandlerId(handlerId);
			SetMessageId(messageId);
		}
		
		public String Serialize() {
			StringBuilder builder = new StringBuilder();
			// Handler and message ids must not contain ";", or Deserialize would split the fields
			// in the wrong places.
			builder.Append(GetHandlerId() + MESSAGE_PARAMETERS_SPLITTER);
			builder.Append(GetMessageId() + MESSAGE_PARAMETERS_SPLITTER);
			// The tag is written by enum name, for example "INT", which Enum.Parse in Deserialize
			// expects.
			builder.Append(GetDataType().ToString() + MESSAGE_PARAMETERS_SPLITTER);
			builder.Append(GetData());
			return builder.ToString();
		}

		public static EventsProxyMessage Deserialize(String msgText)
		{
			// A limit of 4 keeps any ";" in the data inside the last part. "h;m;STRING;a;b" gives
			// the data "a;b". Text with fewer than four parts throws on indexing.
			String[] parts = msgText.Split(new String[] { MESSAGE_PARAMETERS_SPLITTER }, 4, StringSplitOptions.None);
			EventsProxyMessage message = new EventsProxyMessage(parts[0], parts[1]);
			message.SetDataType( (EDataType) Enum.Parse(typeof(EDataType), parts[2]));
			message.SetDataStringValue(parts[3]);
			return message;
		}

		protected void SetDataStringValue(String data)
		{
			this.data = data;
		}

		public void SetData(string data)
		{
			SetDataType(EDataType.STRING);
			SetDataStringValue(data);
		}

		public string GetData() {
			return data;
		}

		public void SetData(string[] values)
		{
			SetDataType(EDataType.STRINGS_ARRAY);
			SetDataStringValue(StringArrayConverter.ToString(values));
		}

		public string[] GetDataStrings()
		{
			return StringArrayConverter.Parse(GetData());
		}

		/// <summary>
		/// SetData marks the message STRINGS_ARRAY, so the tag must be overwritten afterwards.
		/// Swapping the two calls would leave the wrong type.
		/// </summary>
		public void SetDataParameters(string[] values)
		{
			SetData(values);
			SetDataType(EDataType.PARAMETERS);
		}

		public void SetDataParameters(Dictionary<string,string> parameters)
		{
			// Flattens the pairs into key, value, key, value. {a:"1", b:"2"} becomes "a&1&b&2&",
			// which GetDataParameters reads back in pairs.
			List<string> tmp = new List<string>(parameters.Count * 2);
			foreach(string key in parameters.Keys) {
				tmp.Add(key);
				tmp.Add(parameters[key]);
			}
			SetData(tmp.ToArray());
			SetDataType(EDataType.PARAMETERS);
		}
		
		/// <summary>
		/// Integer division by 2 drops an unpaired key. A repeated key keeps its last value.
		/// </summary>
		public Dictionary<string,string> GetDataParameters()
		{
			Dictionary<string,string> result = new Dictionary<string, string>();
			// "+" stands for a space before unescaping, so an escaped "%2B" stays a plus.
			string[] tmp = StringArrayConverter.Parse(GetData().Replace('+', ' '));
			// Pairs are read by position: entry 0 with 1, entry 2 with 3, and so on.
			for (int i = 0; i < (tmp.Length/2); i++) {
				result[tmp[i*2]] = tmp[i*2+1];
			}
			return result;
		}

		public void SetData(int value) {
			SetDataType(EDataType.INT);
			SetDataStringValue(Convert.ToString(value));
		}
		
		public int GetDataInt()
		{
			return Convert.ToInt32(GetData());
		}

		public void SetData(long value) {
			SetDataType(EDataType.LONG);
			SetDataStringValue(Convert.ToString(value));
		}
		
		public long GetDataLong()
		{
			return Convert.ToInt64(GetData());
		}

		/// <summary>
		/// Written and read with the invariant culture, so the decimal separator is "." on every
		/// device.
		/// </summary>
		public void SetData(float value) {
			SetDataType(EDataType.FLOAT);
			SetDataStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
		
		public float GetDataFloat()
		{
			return (float) Convert.ToDouble(GetData(), CultureInfo.InvariantCulture);
		}
		
		public void SetData(bool value) {
			SetDataType(EDataType.BOOL);
			// Convert.ToString(bool) writes "True" or "False", which Convert.ToBoolean in
			// GetDataBool parses back.
			SetDataStringValue(Convert.ToString(value));
		}
		
		public bool GetDataBool()
		{
			return Convert.ToBoolean(GetData());
		}

		public string GetHandlerId ()
		{
			return handlerId;
		}

		public void SetHandlerId (string handlerId)
		{
			this.handlerId = handlerId;
		}

		public string GetMessageId()
		{
			return messageId;
		}

		public void SetMessageId(string messageId)
		{
			this.messageId = messageId;
		}
		
		public EDataType GetDataType ()
		{
			return dataType;
		}
		
		public void SetDataType (EDataType dataType)
		{
			this.dataType = dataType;
		}
	}
}
