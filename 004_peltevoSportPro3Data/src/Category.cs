using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace peltevo.SportPro3.Data
{
	/// <summary>
	/// Category information, for loading and saving.
	/// </summary>
	[Serializable()]
	public class Category
	{
		int _ID;
		string sName;
		LibraryList listLibItems;

		/// <summary>
		/// The unique library ID
		/// </summary>
		public int ID
		{
			get { return _ID; }
			set { _ID = value; }
		}

		/// <summary>
		/// The display name for the category
		/// </summary>
		public string Name
		{
			get { return sName; }
			set { sName = value; }
		}

		/// <summary>
		/// List of items in the category
		/// </summary>
		public LibraryList LibItems
		{
			get { return listLibItems; }
			set { listLibItems = value; }
		}

		public Category()
		{
			Name = "";
			ID = -1;
			// Default ID -1 marks a category with no assigned id.
			listLibItems = new LibraryList();
		}

		public Category(int id, string sText)
		{
			this.ID = id;
			this.Name = sText;
			listLibItems = new LibraryList();
		}

		public Category Copy()
		{
			// Copies only the id and name. The library items are not copied.
			return new Category(ID, Name);
		}
	}

	[Serializable()]
	public class LibraryItem
	{
		int iId;
		string sName;
		string sPath;

		public int Id
		{
			get { return iId; }
			set { iId = value; }
		}

		public string Name
		{
			get { return sName; }
			set { sName = value; }
		}

		public string Path
		{
			get { return sPath; }
			set { sPath = value; }
		}

		public LibraryItem()
		{ }

		public LibraryItem(string name, string path)
		{
			sName = name;
			sPath = path;
		}

		public LibraryItem Copy()
		{
			// Id is not copied, so the copy keeps the default 0.
			return new LibraryItem(Name, Path);
		}
	}

	/// <summary>
	/// List of Items in a Library
	/// </summary>
	[Serializable()]
	public class LibraryList : List<LibraryItem>
	{
		public LibraryList()
		{ }

		/// <summary>
		/// Get the index of a file path
		/// </summary>
		public int IndexOf(string path)
		{
			int iIndex = 0;
			bool bFound = false;

			while (!bFound && iIndex < Count)
			{
				LibraryItem liTemp = (LibraryItem)this[iIndex];

				if (liTemp.Path.ToLower() == path.ToLower())
				{
					bFound = true;
				}
				else
				{
					iIndex++;
				}
			}

			if (!bFound)
			{
				iIndex = -1;
			}

			return iIndex;
		}

		/// <summary>
		/// Despite the name, this looks an item up by path.
		/// </summary>
		public LibraryItem GetById(string path)
		{
			int iIndex = this.IndexOf(path);

			if (iIndex > -1)
			{
				return this[iIndex];
			}

			return null;
		}

		/// <summary>
		/// Copy the list
		/// </summary>
		public LibraryList Copy()
		{
			LibraryList oList = new LibraryList();

			foreach (LibraryItem oItem in this)
			{
				oList.Add(oItem.Copy());
			}

			return oList;
		}
	}

	/// <summary>
	/// List of Categories
	/// </summary>
	[Serializable()]
	public class CategoryList : List<Category>
	{
		/// <summary>
		/// Highest category id seen so far. NextId hands out the next number up.
		/// </summary>
		int iCurrentId;

		public int NextId
		{
			get
			{
				return iCurrentId + 1;
			}
		}

		public int LastId
		{
			get
			{
				return iCurrentId;
			}
		}

		public CategoryList() : base()
		{
			//Reserve categories 0 and -1
			iCurrentId = 1;
		}

		public new int Add(Category obj)
		{
			// The highest id is tracked even for categories that are then rejected for a blank
			// name.
			if (obj.ID > iCurrentId)
			{
				iCurrentId = obj.ID;
			}

			// Blank or whitespace names are not added and give -1. A null Name throws.
			if (obj.Name.Trim() != string.Empty)
			{
				base.Add(obj);
				return Count - 1;
			}

			return -1;
		}

		/// <summary>
		/// Get the index of a category name
		/// </summary>
		public int IndexOf(string sName)
		{
			int iIndex = 0;
			bool bFound = false;

			while (!bFound && iIndex < Count)
			{
				Category cTemp = (Category)this[iIndex];

				if (cTemp.Name.ToLower() == sName.ToLower())
				{
					bFound = true;
				}
				else
				{
					iIndex++;
				}
			}

			if (!bFound)
			{
				iIndex = -1;
			}

			return iIndex;
		}

		/// <summary>
		/// Get the index of a category ID
		/// </summary>
		public int IndexOfID(int id)
		{
			int iIndex = 0;
			bool bFound = false;

			while (!bFound && iIndex < Count)
			{
				Category cTemp = (Category)this[iIndex];

				if (cTemp.ID == id)
				{
					bFound = true;
				}
				else
				{
					iIndex++;
				}
			}

			if (!bFound)
			{
				iIndex = -1;
			}

			return iIndex;
		}

		public Category GetByName(string sName)
		{
			int iIndex = this.IndexOf(sName);

			if (iIndex > -1)
			{
				return this[iIndex];
			}

			return null;
		}

		public Category GetById(int id)
		{
			int iIndex = this.IndexOfID(id);

			if (iIndex > -1)
			{
				return this[iIndex];
			}

			return null;
		}

		/// <summary>
		/// Write the list to an XML file
		/// </summary>
		public void ToFile(string sFile)
		{
			StreamWriter output = new StreamWriter(sFile);
			output.Write(ToXML());
			output.Close();
		}

		public string ToXML()
		{
			//Create the output objects
			StringBuilder strBuilder = new StringBuilder();
			Utf8StringWriter output = new Utf8StringWriter(strBuilder);
			// Utf8StringWriter is used so the XML header declares UTF-8 and not the UTF-16 of a
			// normal string writer.
			XmlSerializer serializer = new XmlSerializer(this.GetType());

			//Serialize into an output stream
			serializer.Serialize(output, this);
			output.Close();

			//Return the output buffer
			return strBuilder.ToString();
		}

		/// <summary>
		/// Read a dataset from an xml buffer and create a CategoryList
		/// </summary>
		public static CategoryList FromXML(string sXML)
		{
			//Create the input objects
			StringReader stremRead = new StringReader(sXML);
			XmlSerializer serializer = new XmlSerializer(typeof(CategoryList));

			//Return new list
			CategoryList dlRetVal = (CategoryList)serializer.Deserialize(stremRead);
			stremRead.Close();

			return dlRetVal;
		}

		/// <summary>
		/// Read a dataset from an XML file and create a CategoryList
		/// </summary>
		public static CategoryList FromFile(string sFile)
		{
			CategoryList dlRetVal = null;

			if (File.Exists(sFile))
			{
				StreamReader stream = new StreamReader(sFile);
				string sXML = stream.ReadToEnd();
				stream.Close();

				try
				{
					dlRetVal = FromXML(sXML);
				}
				catch (Exception ex)
				{
					Logging.WriteToLog(ex.Message);
					dlRetVal = null; //Use the default below
				}
			}

			// A missing or unreadable file falls back to the two built-in categories, both with id
			// -1.
			if (dlRetVal == null)
			{
				dlRetVal = new CategoryList();
				dlRetVal.Add(new Category(-1, "Most Recently Used"));
				dlRetVal.Add(new Category(-1, "All"));
			}

			return dlRetVal;
		}

		/// <summary>
		/// Read a dataset from a Stream and create a CategoryList
		/// </summary>
		public static CategoryList FromStream(Stream fileStream)
		{
			CategoryList dlRetVal = null;

			if (fileStream != null)
			{
				StreamReader stream = new StreamReader(fileStream);
				string sXML = stream.ReadToEnd();
				stream.Close();

				try
				{
					dlRetVal = FromXML(sXML);
				}
				catch (Exception ex)
				{
					Logging.WriteToLog(ex.Message);
					dlRetVal = null;
				}
			}

			// Unlike FromFile, this returns null on null input or unreadable XML and does not fall
			// back to defaults.
			return dlRetVal;
		}

		public static CategoryList NewList()
		{
			CategoryList dlRetVal = null;

			dlRetVal = new CategoryList();
			dlRetVal.Add(new Category(-1, "Most Recently Used"));
			dlRetVal.Add(new Category(-1, "All"));

			return dlRetVal;
		}

		/// <summary>
		/// Update a single sample in lib file
		/// </summary>
		public void UpdateLibrary(string sName, string sPath, string catName)
		{
			// First removes the sample from every category, so it ends up in exactly the named
			// one.
			foreach (Category catItem in this)
			{
				int iItem = catItem.LibItems.IndexOf(sPath);

				if (iItem != -1)
				{
					catItem.LibItems.RemoveAt(iItem);
				}
			}

			Category catNew = this.GetByName(catName);

			if (catNew == null)
			{
				// An unknown name creates a new category with the next free id. A blank name is
				// rejected by Add and the sample is still added to it, but the category is not
				// kept in the list.
				catNew = new Category(NextId, catName);
				this.Add(catNew);
			}

			if (catNew != null)
			{
				catNew.LibItems.Add(new LibraryItem(sName, sPath));
			}
		}

		/// <summary>
		/// Update a single sample with more than 1 category in a list
		/// </summary>
		public void UpdateLibrary(string sName, string sPath, CategoryList listFileCat)
		{
			foreach (Category catItem in this)
			{
				int iItem = catItem.LibItems.IndexOf(sPath);

				if (iItem != -1)
				{
					catItem.LibItems.RemoveAt(iItem);
				}
			}

			foreach (Category catTemp in listFileCat)
			{
				Category catNew = this.GetByName(catTemp.Name);

				if (catNew == null)
				{
					catNew = new Category(NextId, catTemp.Name);
					this.Add(catNew);
				}

				if (catNew != null)
				{
					catNew.LibItems.Add(new LibraryItem(sName, sPath));
				}
			}
		}

		/// <summary>
		/// Merge a second category list into an existing list
		/// </summary>
		public void MergeCategoryList(CategoryList listFileCat)
		{
			if (listFileCat != null)
			{
				//Merge all items from xml file
				foreach (Category catTemp in listFileCat)
				{
					// Categories are merged by id only, so a category with the same name and a
					// different id is added as well.
					Category catNew = this.GetById(catTemp.ID);

					if (catNew == null)
					{
						this.Add(catTemp);
					}
				}
			}
		}

		public CategoryList Copy()
		{
			CategoryList oList = new CategoryList();

			foreach (Category oItem in this)
			{
				// The copy leaves out the built-in categories, meaning any with id -1 or named All
				// or Most Recently Used.
				if (oItem.ID != -1 &&
					oItem.Name.ToLower() != "all" &&
					oItem.Name.ToLower() != "most recently used")
				{
					oList.Add(oItem.Copy());
				}
			}

			return oList;
		}
	}
}
