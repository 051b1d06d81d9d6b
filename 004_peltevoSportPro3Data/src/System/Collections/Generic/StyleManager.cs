/*
 * Provides a Dictionary that XmlSerializer can handle, writing each entry as an item element with
 * key and value children. On top of it sits StyleManager, a map from string keys to StyleList that
 * saves and loads itself as XML. FromFile and FromStream never return null: missing input or a
 * parse failure gives an empty manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace System.Collections.Generic
{

	[XmlRoot("dictionary")]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
	{
		public System.Xml.Schema.XmlSchema GetSchema() { return null; }

		public void ReadXml(System.Xml.XmlReader reader)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

			// An empty wrapper element has no end tag, so after stepping past it there is nothing
			// more to read.
			bool wasEmpty = reader.IsEmptyElement;
			reader.Read();

			if (wasEmpty)
				return;

			// Reads item elements until the wrapper's end tag. Add throws ArgumentException if a
			// key appears twice.
			while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				reader.ReadStartElement("item");

				reader.ReadStartElement("key");
				TKey key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();

				reader.ReadStartElement("value");
				TValue value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();

				this.Add(key, value);

				reader.ReadEndElement();
				// Skips whitespace between items so that the loop test sees the next element or
				// the end tag.
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

			// Writes only the entries; the serializer emits the surrounding root element itself.
			foreach (TKey key in this.Keys)
			{
				writer.WriteStartElement("item");

				writer.WriteStartElement("key");
				keySerializer.Serialize(writer, key);
				writer.WriteEndElement();

				writer.WriteStartElement("value");
				TValue value = this[key];
				valueSerializer.Serialize(writer, value);
				writer.WriteEndElement();

				writer.WriteEndElement();
			}
		}
	}
}

namespace peltevo.SportPro3.Data
{
	public class StyleManager : SerializableDictionary<string, StyleList>
	{
		/// <summary>
		/// Save to file
		/// </summary>
		/// <param name="sFile"></param>
		public void ToFile(string sFile)
		{
			StreamWriter sw = new StreamWriter(sFile, false);
			sw.Write(ToXML());
			sw.Close();
		}

		/// <summary>
		/// Toss to XML
		/// </summary>
		/// <returns></returns>
		public string ToXML()
		{
			// Init stuff
			StringBuilder sb = new StringBuilder();
			Utf8StringWriter sw = new Utf8StringWriter(sb);

			// Write to string
			XmlSerializer xs = new XmlSerializer(this.GetType());
			xs.Serialize(sw, this);
			sw.Close();
			return sb.ToString();
		}

		/// <summary>
		/// Toss to object
		/// </summary>
		/// <param name="sXML"></param>
		/// <returns></returns>
		static public StyleManager FromXML(string sXML)
		{
			// Read from string
			StringReader sr = new StringReader(sXML);
			// Uses the same reader settings as SportInfo.FromXML: DTDs are prohibited and nothing
			// external is resolved. Deserialisation errors are caught by the callers below.
			XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
			XmlSerializer xs = new XmlSerializer(typeof(StyleManager));
			StyleManager oInfo = (StyleManager)xs.Deserialize(xr);
			xr.Close();
			sr.Close();
			return oInfo;
		}

		/// <summary>
		/// Read XML
		/// </summary>
		/// <param name="sFile"></param>
		static public StyleManager FromFile(string sFile)
		{
			StyleManager fInfo = null;
			if (File.Exists(sFile))
			{
				StreamReader sr = new StreamReader(sFile);
				string sData = sr.ReadToEnd();
				sr.Close();
				try
				{
					fInfo = StyleManager.FromXML(sData);
				}
				catch (Exception ex)
				{
					Logging.WriteToLog(ex.Message);
					fInfo = null;
				}
			}

			// Unlike SportInfo.FromFile, a missing or unparsable file gives an empty manager, so
			// callers need no null check.
			if (fInfo == null) { fInfo = new StyleManager(); }

			return fInfo;
		}

		/// <summary>
		/// Read XML
		/// </summary>
		/// <param name="oStream"></param>
		static public StyleManager FromStream(Stream oStream)
		{
			StyleManager fInfo = null;
			if (oStream != null)
			{
				// Closing the StreamReader also closes the caller's stream.
				StreamReader sr = new StreamReader(oStream);
				string sData = sr.ReadToEnd();
				sr.Close();
				try
				{
					fInfo = StyleManager.FromXML(sData);
				}
				catch (Exception ex)
				{
					Logging.WriteToLog(ex.Message);
					fInfo = null;
				}
			}

			if (fInfo == null) { fInfo = new StyleManager(); }

			return fInfo;
		}
	}
}
