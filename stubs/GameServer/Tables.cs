// Stand-in for the game's login and game servers: the Resources/xml tables the client reads, loaded with System.Xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace GameServer
{
	/// <summary>
	/// One table row: its child elements by name. A field with a language suffix (CrystalCost_TW)
	/// is found by its bare name too.
	/// </summary>
	public class Row
	{
		private Dictionary<string, string> m_fields = new Dictionary<string, string>();

		public void Set(string name, string value)
		{
			m_fields[name] = value;
		}

		public bool Has(string name)
		{
			return Find(name) != null;
		}

		private string Find(string name)
		{
			string value;
			if (m_fields.TryGetValue(name, out value))
			{
				return value;
			}
			if (m_fields.TryGetValue(name + "_" + Tables.Language, out value))
			{
				return value;
			}
			foreach (KeyValuePair<string, string> pair in m_fields)
			{
				if (pair.Key.StartsWith(name + "_", StringComparison.Ordinal))
				{
					return pair.Value;
				}
			}
			return null;
		}

		public string Str(string name)
		{
			string value = Find(name);
			return value == null ? string.Empty : value.Trim();
		}

		public int Int(string name)
		{
			int value;
			int.TryParse(Str(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
			return value;
		}
	}

	public class Table
	{
		public List<Row> Rows = new List<Row>();

		public Row Find(string field, int value)
		{
			foreach (Row row in Rows)
			{
				if (row.Has(field) && row.Int(field) == value)
				{
					return row;
				}
			}
			return null;
		}

		public Row Find(string field, string value)
		{
			foreach (Row row in Rows)
			{
				if (row.Str(field) == value)
				{
					return row;
				}
			}
			return null;
		}

		public List<Row> FindAll(string field, int value)
		{
			List<Row> list = new List<Row>();
			foreach (Row row in Rows)
			{
				if (row.Has(field) && row.Int(field) == value)
				{
					list.Add(row);
				}
			}
			return list;
		}
	}

	/// <summary>
	/// The tables of Resources/xml the server prices and draws from. A missing file is an empty
	/// table.
	/// </summary>
	public class Tables
	{
		public static string Language = "TW";

		public static readonly string[] GRADES = new string[] { "N", "R", "SR", "HSR", "UR", "HUR" };

		private string m_folder;
		private Dictionary<string, Table> m_tables = new Dictionary<string, Table>();

		public Tables(string resourcesFolder)
		{
			m_folder = resourcesFolder;
		}

		public Table this[string name]
		{
			get
			{
				Table table;
				if (!m_tables.TryGetValue(name, out table))
				{
					table = Load(name);
					m_tables[name] = table;
				}
				return table;
			}
		}

		private Table Load(string name)
		{
			Table table = new Table();
			if (m_folder == null)
			{
				return table;
			}
			string path = Path.Combine(Path.Combine(m_folder, "xml"), name + ".xml");
			if (!File.Exists(path))
			{
				path = Path.Combine(Path.Combine(m_folder, "xml"), name + ".txt");
				if (!File.Exists(path))
				{
					return table;
				}
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
				{
					continue;
				}
				Row row = new Row();
				foreach (XmlNode field in element.ChildNodes)
				{
					if (field is XmlElement)
					{
						row.Set(field.Name, field.InnerText);
					}
				}
				table.Rows.Add(row);
			}
			return table;
		}

		/// <summary>
		/// The Resources folder: the first one holding an xml folder, walking up from start.
		/// </summary>
		public static string FindResources(string start)
		{
			DirectoryInfo dir = new DirectoryInfo(start);
			while (dir != null)
			{
				string candidate = Path.Combine(dir.FullName, "Resources");
				if (Directory.Exists(Path.Combine(candidate, "xml")))
				{
					return candidate;
				}
				dir = dir.Parent;
			}
			return null;
		}

		public static int GradeIndex(string grade)
		{
			return Array.IndexOf(GRADES, grade);
		}

		// ---- lookups the handlers share ----

		public Row Hero(int id)
		{
			return this["Herotable"].Find("MoverID", id);
		}

		public Row Gear(int id)
		{
			return this["Gears"].Find("ID", id);
		}

		public Row ShopItem(int id)
		{
			return this["Shoptable"].Find("ItemID", id);
		}

		public Row Skill(int id)
		{
			return this["SkillTable"].Find("ID", id);
		}

		public Row Upgrade(int level)
		{
			return this["Upgradecost"].Find("Level", level);
		}

		public int UpgradeMaxLevel()
		{
			return this["Upgradecost"].Rows.Count;
		}

		/// <summary>Cumulative food of HeroLvupcost up to level (0 below the table).</summary>
		public int HeroFood(int level, string grade)
		{
			Row row = this["HeroLvupcost"].Find("Lv", level);
			return row == null ? 0 : row.Int(grade + "cost");
		}

		public static int HeroMaxLevel(string grade)
		{
			// HeroMng.GetHeroMaxLevel: 30 for N, ten more for each grade above.
			int index = GradeIndex(grade);
			return index < 0 ? 0 : 30 + index * 10;
		}
	}
}
