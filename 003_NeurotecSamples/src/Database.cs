using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Neurotec.Biometrics;

namespace Neurotec.Samples
{
	/// <summary>One template of the local store, under its id.</summary>
	public class Record
	{
		public Record(string id, NTemplate template)
		{
			Id = id;
			Template = template;
		}

		public string Id { get; private set; }

		public NTemplate Template { get; private set; }
	}

	public class RecordCollection : IEnumerable<Record>
	{
		private readonly List<Record> _records = new List<Record>();

		/// <summary>The record with this id, or null when there is none.</summary>
		public Record this[string id]
		{
			get { return _records.Find(r => r.Id == id); }
		}

		public int Count
		{
			get { return _records.Count; }
		}

		internal void Add(Record record)
		{
			_records.Add(record);
		}

		public IEnumerator<Record> GetEnumerator()
		{
			return _records.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// The local template store: the enrolled templates by id, kept in one file (a count, then for
	/// each record its id and its template bytes) so that they are there at the next start.
	/// </summary>
	public class Database
	{
		private readonly string _fileName;
		private readonly RecordCollection _records = new RecordCollection();

		public Database(string fileName)
		{
			_fileName = fileName;
			if (File.Exists(fileName))
			{
				using (BinaryReader reader = new BinaryReader(File.OpenRead(fileName)))
				{
					for (int count = reader.ReadInt32(); count > 0; count--)
					{
						string id = reader.ReadString();
						_records.Add(new Record(id, new NTemplate(reader.ReadBytes(reader.ReadInt32()))));
					}
				}
			}
		}

		public static string DefaultFileName
		{
			get { return Path.Combine(SampleSettingsProvider.SettingsDirectory, "LocalDatabase.dat"); }
		}

		public RecordCollection Records
		{
			get { return _records; }
		}

		public void Add(string id, NTemplate template)
		{
			if (_records[id] != null)
			{
				throw new SampleException(string.Format("Template with id '{0}' is already in the local database.", id));
			}
			_records.Add(new Record(id, new NTemplate(template.Save().ToByteArray())));
			Save();
		}

		private void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_fileName)));
			using (BinaryWriter writer = new BinaryWriter(File.Create(_fileName)))
			{
				writer.Write(_records.Count);
				foreach (Record record in _records)
				{
					byte[] bytes = record.Template.Save().ToByteArray();
					writer.Write(record.Id);
					writer.Write(bytes.Length);
					writer.Write(bytes);
				}
			}
		}
	}
}
