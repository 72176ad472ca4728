// Stands in for the DataBundle data system: the record tables of the game's data files (AssetBundleConfig), built into the game's record classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

// The game's files import this namespace; the types live in the global namespace so both ways reach them.
namespace DataBundle {}

public class DataBundleRuntime
{
	public const char separator = '.';

	public static DataBundleRuntime Instance { get; private set; }

	// A table: its records by key, and the keys in file order.
	private class Table
	{
		public List<string> keys = new List<string>();
		public Dictionary<string, JsonElement> records = new Dictionary<string, JsonElement>();
	}

	// Schema (record class name) -> table name -> table.
	private Dictionary<string, Dictionary<string, Table>> m_schemas = new Dictionary<string, Dictionary<string, Table>>();

	// Loads the data and string files of the current language from AssetBundleConfig.BundleDataPath.
	public static void Initialize()
	{
		string folder = AssetBundleConfig.BundleDataPath + "/" + LanguageConfig.SupportedLanguages[LanguageConfig.LanguageIndex];
		DataBundleRuntime runtime = new DataBundleRuntime();
		runtime.LoadFile(folder + "/" + AssetBundleConfig.DataBundleName);
		runtime.LoadFile(folder + "/" + AssetBundleConfig.DataBundleStringList);
		Instance = runtime;
	}

	public static string TableRecordKey(string table, string key)
	{
		return table + separator + key;
	}

	// { "<Schema>": { "<Table>": { "<RecordKey>": { "<field>": value } } } }
	private void LoadFile(string path)
	{
		if(!File.Exists(path))
		{
			Debug.LogError("DataBundleRuntime: missing data file " + path);
			return;
		}
		JsonDocumentOptions options = new JsonDocumentOptions();
		options.AllowTrailingCommas = true;
		options.CommentHandling = JsonCommentHandling.Skip;
		JsonElement root = JsonDocument.Parse(File.ReadAllText(path), options).RootElement;
		foreach(JsonProperty schema in root.EnumerateObject())
		{
			if(!m_schemas.ContainsKey(schema.Name))
			{
				m_schemas[schema.Name] = new Dictionary<string, Table>();
			}
			foreach(JsonProperty tableJson in schema.Value.EnumerateObject())
			{
				Table table;
				if(!m_schemas[schema.Name].TryGetValue(tableJson.Name, out table))
				{
					table = new Table();
					m_schemas[schema.Name][tableJson.Name] = table;
				}
				foreach(JsonProperty record in tableJson.Value.EnumerateObject())
				{
					if(!table.records.ContainsKey(record.Name))
					{
						table.keys.Add(record.Name);
					}
					table.records[record.Name] = record.Value;
				}
			}
		}
		Debug.Log("DataBundleRuntime: loaded " + path);
	}

	private Table FindTable(Type schema, string table)
	{
		Dictionary<string, Table> tables;
		Table found;
		if(table != null && m_schemas.TryGetValue(schema.Name, out tables) && tables.TryGetValue(table, out found))
		{
			return found;
		}
		return null;
	}

	public int GetRecordTableLength(Type schema, string table)
	{
		Table found = FindTable(schema, table);
		return found != null ? found.keys.Count : 0;
	}

	// The record keys of a table in file order; withTableName gives them as "Table.Key".
	public List<string> GetRecordKeys(Type schema, string table, bool withTableName)
	{
		List<string> keys = new List<string>();
		Table found = FindTable(schema, table);
		if(found != null)
		{
			foreach(string key in found.keys)
			{
				keys.Add(withTableName ? TableRecordKey(table, key) : key);
			}
		}
		return keys;
	}

	// A new T built from the record; null (with a warning) when there is no such record.
	public T InitializeRecord<T>(DataBundleRecordTable table, string key) where T : class
	{
		string tableName = (string)table;
		Table found = FindTable(typeof(T), tableName);
		JsonElement record;
		if(found == null || key == null || !found.records.TryGetValue(key, out record))
		{
			Debug.LogWarning("DataBundleRuntime: no " + typeof(T).Name + " record " + TableRecordKey(tableName, key));
			return null;
		}
		return (T)Build(typeof(T), key, record);
	}

	private static object Build(Type type, string key, JsonElement record)
	{
		object obj = Activator.CreateInstance(type);
		foreach(FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			JsonElement value;
			if(key != null && field.IsDefined(typeof(DataBundleKeyAttribute), false))
			{
				field.SetValue(obj, FromKey(field.FieldType, key));
			}
			else if(record.ValueKind == JsonValueKind.Object && record.TryGetProperty(field.Name, out value))
			{
				field.SetValue(obj, Convert(field.FieldType, value));
			}
		}
		return obj;
	}

	private static object FromKey(Type type, string key)
	{
		if(type.IsEnum)
		{
			return Enum.Parse(type, key);
		}
		if(type == typeof(string))
		{
			return key;
		}
		return System.Convert.ChangeType(key, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	private static object Convert(Type type, JsonElement value)
	{
		if(value.ValueKind == JsonValueKind.Null)
		{
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
		if(type == typeof(string))
		{
			return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
		}
		if(type == typeof(bool))
		{
			return value.GetBoolean();
		}
		if(type.IsEnum)
		{
			return value.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, value.GetInt32()) : Enum.Parse(type, value.GetString());
		}
		if(type.IsPrimitive)
		{
			return System.Convert.ChangeType(value.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
		}
		if(type == typeof(DataBundleRecordKey))
		{
			return new DataBundleRecordKey(value.GetString());
		}
		if(typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			// An asset path, loaded as Unity would load the linked asset.
			return Resources.Load(value.GetString(), type);
		}
		// A nested serializable class or struct: its public fields.
		return Build(type, null, value);
	}
}
