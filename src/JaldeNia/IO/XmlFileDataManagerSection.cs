using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

using JaldeNia.Logging;
using JaldeNia.Strings;

namespace JaldeNia.IO
{
	/// <summary>
	/// A named section of list items stored in a single XML file.
	/// </summary>
	internal class XmlFileDataManagerSection<T>
		where T : IObjectSignature
	{
		private string _name;

		private string _description;

		private List<T> _items;

		public bool ContainsItems { get; set; }

		public bool IsReadOnly { get; set; }

		/// <summary>
		/// If true then this section is an internal section.
		/// </summary>
		public bool IsInternal { get; set; }

		public string Name
		{
			get
			{
				return _name ?? string.Empty;
			}
			set
			{
				_name = value;
			}
		}

		public string DisplayName { get; set; }

		public string Description
		{
			get
			{
				return _description ?? string.Empty;
			}
			set
			{
				_description = value;
			}
		}

		// Was public List<T> Items { get; set; } which according to FxCop was not a good collection property
		// setter since it created a readonly list property. Now use the below Items property getter.
		public List<T> Items
		{
			get
			{
				if (_items == null) {
					_items = new List<T>();
				}
				return _items;
			}
		}

		public bool IsNameEqual(string name)
		{
			return string.Compare(Name, name, StringComparison.OrdinalIgnoreCase) == 0;
		}

		public void RemoveDuplicates()
		{
			if (_items == null || _items.Count < 2) {
				return;
			}
			// Keeps the first item for each signature and removes later ones, preserving order.
			HashSet<string> signatures = new HashSet<string>();
			int index = 0;
			do {
				string signature = _items[index].GetSignature();
				if (!signatures.Add(signature)) {
					// The index is not advanced after a removal because the next item shifts into
					// this slot.
					_items.RemoveAt(index);
				}
				else {
					index++;
				}
			} while (index < _items.Count);
		}

		public void AddItem(T item)
		{
			if (item == null) {
				throw new System.ArgumentNullException("item");
			}
			if (_items == null) {
				_items = new List<T>();
			}
			_items.Add(item);
		}
	}

	/// <summary>
	/// Generic XML file data reader and writer to process files in the documented XML file format.
	/// </summary>
	/// <typeparam name="T">Type to process in the list.</typeparam>
	internal class XmlFileDataManager<T> where T : IObjectSignature
	{
		private IXmlFileElementReaderWriter<T> _elemReaderWriter;

		private string _fileExtension = ".xml";
		private string _fileExtensionNoDot = "xml";

		private string _listItemXmlName;
		private string _listItemContainerXmlName;
		private string _listXmlName;

		/// <summary>
		/// The name of the XML element for each list item.
		/// </summary>
		public string ListItemXmlName
		{
			get
			{
				if (_listItemXmlName != null) {
					return _listItemXmlName.Trim();
				}
				return string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value)) {
					throw new System.ArgumentNullException("value");
				}
				_listItemXmlName = value;
			}
		}

		/// <summary>
		/// The name of the XML element that contains the list item elements.
		/// </summary>
		public string ListItemContainerXmlName
		{
			get
			{
				if (_listItemContainerXmlName != null) {
					return _listItemContainerXmlName.Trim();
				}
				return string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value)) {
					throw new System.ArgumentNullException("value");
				}
				_listItemContainerXmlName = value;
			}
		}

		/// <summary>
		/// The name of the list XML element.
		/// </summary>
		public string ListXmlName
		{
			get
			{
				if (_listXmlName != null) {
					return _listXmlName.Trim();
				}
				return string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value)) {
					throw new System.ArgumentNullException("value");
				}
				_listXmlName = value;
			}
		}

		/// <summary>
		/// Class used to read an write XML Elements into list item objects and list item rule objects, then read and
		/// write XML Elements. This class does not handle list XML Element, XML file declaration, XML file or XML element
		/// nodes list or otherwise. Therefore all other XML file data structures and formatting is handled by this class.
		/// </summary>
		public IXmlFileElementReaderWriter<T> ElementReaderWriter
		{
			get
			{
				return _elemReaderWriter;
			}
			set
			{
				if (value == null) {
					throw new System.ArgumentNullException("value");
				}
				_elemReaderWriter = value;
			}
		}

		public string FileExtension
		{
			get
			{
				return _fileExtension ?? string.Empty;
			}
			set
			{
				if (string.IsNullOrWhiteSpace(value)) {
					throw new System.ArgumentNullException("value");
				}
				_fileExtension = value.Trim();
				if (!_fileExtension.StartsWith(".")) {
					_fileExtension = '.' + _fileExtension;
				}
			}
		}

		/// <summary>
		/// Determines if a section with a given name exists.
		/// </summary>
		/// <param name="sectionName">Name of section to search for.</param>
		/// <param name="folderPath">Configuration folder to search.</param>
		/// <returns>True if the section exists, False otherwise.</returns>
		public bool ConfigurationSectionExists(string sectionName, string folderPath)
		{
			if (string.IsNullOrEmpty(folderPath)) {
				throw new System.ArgumentNullException("folderPath");
			}
			if (string.IsNullOrEmpty(sectionName)) {
				return false;
			}
			List<XmlFileDataManagerSection<T>> sections = LoadSectionsFromConfigurationFolder(folderPath);
			if (sections == null) {
				return false;
			}
			int sectionIndex = sections.FindIndex(section => section.IsNameEqual(sectionName));
			return sectionIndex >= 0;
		}

		/// <summary>
		/// Loads a list of type T from an XML file path.
		/// </summary>
		/// <param name="filePath">The file path of the list of type T.</param>
		/// <returns>List of type T.</returns>
		public List<T> LoadFromFile(string filePath)
		{
			if (string.IsNullOrEmpty(filePath)) {
				throw new System.ArgumentNullException("filePath");
			}
			if (_elemReaderWriter == null) {
				throw new InvalidOperationException("ElementReaderWriter is not specified.");
			}
			if (ListItemXmlName == string.Empty) {
				throw new InvalidOperationException("ListItemXmlName is not specified.");
			}
			if (!System.IO.File.Exists(filePath)) {
				return null;
			}
			ConfigureElementReaderWriter();
			// Items is never null because the getter creates the list on demand.
			return InternalLoadSectionFromFilePath(filePath).Items ?? new List<T>();
		}

		/// <summary>
		/// Loads a list section of type T items from a configuration folder path.
		/// </summary>
		/// <param name="folderPath">Configuration sections folder path.</param>
		/// <param name="sectionName">The name of the configuration section.</param>
		/// <returns>List section of type T items.</returns>
		public XmlFileDataManagerSection<T> LoadSectionFromConfigurationFolder(string folderPath, string sectionName)
		{
			if (string.IsNullOrEmpty(folderPath)) {
				throw new System.ArgumentNullException("folderPath");
			}
			if (string.IsNullOrEmpty(sectionName)) {
				throw new System.ArgumentNullException("sectionName");
			}
			if (_elemReaderWriter == null) {
				throw new InvalidOperationException("LineReaderWriter is not specified.");
			}
			if (ListItemXmlName == string.Empty) {
				throw new InvalidOperationException("ListItemXmlName is not specified.");
			}
			if (ListXmlName == string.Empty) {
				throw new InvalidOperationException("ListXmlName is not specified.");
			}
			ConfigureElementReaderWriter();
			// The section name becomes the file name, so it must be a valid file name.
			string filePath = Path.Combine(folderPath, sectionName + _fileExtension);
			return InternalLoadSectionFromFilePath(filePath);
		}

		/// <summary>
		/// Loads list sections from configuration folder, does not loads items in the section.
		/// </summary>
		/// <param name="folderPath">Configuration sections folder path.</param>
		/// <returns>List of sections without loading items.</returns>
		public List<XmlFileDataManagerSection<T>> LoadSectionsFromConfigurationFolder(string folderPath)
		{
			if (string.IsNullOrEmpty(folderPath)) {
				throw new System.ArgumentNullException("folderPath");
			}
			List<XmlFileDataManagerSection<T>> sections = new List<XmlFileDataManagerSection<T>>();
			// Passes the extension without its dot because the matcher compares extensions with
			// the dot stripped.
			List<string> files = FileFolderHelpers.GetDirectoryFilesSimple(folderPath, FileExtension.TrimStart('.'));
			// An unreadable folder yields null from the helper and is treated as having no
			// sections.
			if (files == null || files.Count == 0) {
				return sections;
			}
			foreach (string filePath in files) {
				XmlFileDataManagerSection<T> section = LoadSectionInfoNoItems(filePath);
				if (section != null) {
					sections.Add(section);
				}
			}
			return sections;
		}

		/// <summary>
		/// Determines if section can be saved to the configuration sections folder.
		/// </summary>
		/// <param name="folderPath">Configuration folder path.</param>
		/// <param name="section">Section of list to save.</param>
		/// <returns>True if can be saved, False otherwise.</returns>
		public bool CanSaveToConfigurationFolder(string folderPath, XmlFileDataManagerSection<T> section)
		{
			if (string.IsNullOrEmpty(folderPath)) {
				throw new System.ArgumentNullException("folderPath");
			}
			if (section == null) {
				throw new System.ArgumentNullException("section");
			}
			string filePath = Path.Combine(folderPath, section.Name + _fileExtension);
			if (!File.Exists(filePath)) {
				// If the file doesn't exist, then it can be written.
				return true;
			}
			XmlFileDataManagerSection<T> sectionInfo = LoadSectionInfoNoItems(filePath);
			// A file that cannot be parsed as a section is overwritable.
			if (sectionInfo == null) {
				return true;
			}
			return !sectionInfo.IsReadOnly; // Section can be saved if not readonly.
		}

		/// <summary>
		/// Saves a list section of type T to a file path.
		/// (Final processing to actually store the file in the configuration sections folder.)
		/// </summary>
		/// <param name="folderPath">Configuration folder path.</param>
		/// <param name="section">Section of list to save.</param>
		/// <returns>True if operation was successful, False otherwise.</returns>
		public bool SaveToConfigurationFolder(string folderPath, XmlFileDataManagerSection<T> section)
		{
			if (string.IsNullOrEmpty(folderPath)) {
				throw new System.ArgumentNullException("folderPath");
			}
			if (section == null) {
				throw new System.ArgumentNullException("section");
			}
			if (_elemReaderWriter == null) {
				throw new InvalidOperationException("ElementReaderWriter is not specified.");
			}
			if (ListItemXmlName == string.Empty) {
				throw new InvalidOperationException("ListItemXmlName is not specified.");
			}
			if (ListItemContainerXmlName == string.Empty) {
				throw new InvalidOperationException("ListItemContainerXmlName is not specified.");
			}
			if (ListXmlName == string.Empty) {
				throw new InvalidOperationException("ListXmlName is not specified.");
			}
			ConfigureElementReaderWriter();
			string filePath = Path.Combine(folderPath, section.Name + _fileExtension);
			// The section is written to a temporary file first, then copied over the target.
			string tempFilePath = Path.GetTempFileName();
			try {
				InternalWriteSectionToFilePath(tempFilePath, section);
				File.Copy(tempFilePath, filePath, true);
			}
			finally {
				// The temporary file is removed whether or not writing succeeded.
				File.Delete(tempFilePath);
			}
			return true;
		}

		/// <summary>
		/// Saves provided list of type T to the given file path.
		/// (Final processing to actually store the file.)
		/// </summary>
		/// <param name="filePath">The file path to save the list of type T.</param>
		/// <param name="items">List of type T.</param>
		/// <returns>True if operation was successful, False otherwise.</returns>
		public bool SaveToFile(string filePath, List<T> items)
		{
			if (string.IsNullOrEmpty(filePath)) {
				throw new System.ArgumentNullException("filePath");
			}
			if (items == null) {
				throw new System.ArgumentNullException("items");
			}
			if (_elemReaderWriter == null) {
				throw new InvalidOperationException("ElementReaderWriter is not specified.");
			}
			ConfigureElementReaderWriter();
			string tempFilePath = System.IO.Path.GetTempFileName();
			XmlFileDataManagerSection<T> section = new XmlFileDataManagerSection<T>();
			section.Items.AddRange(items);
			try {
				InternalWriteSectionToFilePath(tempFilePath, section);
				File.Copy(tempFilePath, filePath, true);
			}
			finally {
				File.Delete(tempFilePath);
			}
			return true;
		}

		/// <summary>
		/// Loads a list section of type T, but no items into the list.
		/// </summary>
		/// <param name="sectionFilePath">Section file path to load the section data from.</param>
		/// <returns></returns>
		private XmlFileDataManagerSection<T> LoadSectionInfoNoItems(string sectionFilePath)
		{
			if (!File.Exists(sectionFilePath)) {
				return null;
			}
			if (ListItemXmlName == string.Empty) {
				throw new InvalidOperationException("ListItemXmlName is not specified.");
			}
			if (ListXmlName == string.Empty) {
				throw new InvalidOperationException("ListXmlName is not specified.");
			}
			XmlFileDataManagerSection<T> section = new XmlFileDataManagerSection<T>();
			section.Name = Path.GetFileNameWithoutExtension(sectionFilePath);
			try {
				XDocument doc = LoadXmlDocument(sectionFilePath);
				// Get the list header element.
				XElement listElem = doc.XPathSelectElements(string.Format("//{0}", ListXmlName)).FirstOrDefault();
				if (listElem != null) {
					XElement elem = listElem.Element("internal");
					section.IsInternal = (elem != null && IsElementValueTrue(elem));
					elem = listElem.Element("readonly");
					section.IsReadOnly = (elem != null && IsElementValueTrue(elem));
					elem = listElem.Element("description");
					section.Description = (elem == null) ? string.Empty : elem.Value.Trim();
					// Items are searched across the whole document, not only under the header
					// element.
					var itemEnumeration = doc.XPathSelectElements(string.Format("descendant::{0}", ListItemXmlName));
					section.ContainsItems = itemEnumeration.Any();
				}
			}
			catch (Exception ex) {
				JaldeNia.Logging.LogWriter.Instance.WriteToLog(ex.ToString(), JaldeNia.Logging.LogLevel.Error);
				// Unreadable files are logged and skipped so one bad file does not stop listing
				// the other sections.
				return null; // The file is invalid or doesn't look like the XML configuration file.
			}
			SetDisplayNameIfInternal(section);
			return section;
		}

		/// <summary>
		/// Loads a list section of type T, along with its items.
		/// </summary>
		/// <param name="filePath">The file path of the list section of type T and its items.</param>
		/// <returns>List section of type T.</returns>
		private XmlFileDataManagerSection<T> InternalLoadSectionFromFilePath(string filePath)
		{
			if (string.IsNullOrEmpty(filePath)) {
				throw new System.ArgumentNullException("filePath");
			}
			XmlFileDataManagerSection<T> section = new XmlFileDataManagerSection<T>();
			section.Name = Path.GetFileNameWithoutExtension(filePath).Trim();
			try {
				XDocument doc = LoadXmlDocument(filePath);
				// Get the list header element.
				XElement listElem = doc.XPathSelectElements(string.Format("//{0}", ListXmlName)).FirstOrDefault();
				if (listElem != null) {
					XElement elem = listElem.Element("internal");
					section.IsInternal = (elem != null && IsElementValueTrue(elem));
					elem = listElem.Element("readonly");
					section.IsReadOnly = (elem != null && IsElementValueTrue(elem));
					elem = listElem.Element("description");
					section.Description = (elem == null) ? string.Empty : elem.Value.Trim();

					var itemEnumeration = doc.XPathSelectElements(string.Format("descendant::{0}", ListItemXmlName));
					bool foundItem = false;
					foreach (XElement itemElem in itemEnumeration) {
						T item = _elemReaderWriter.ReadElement(itemElem);
						if (item != null) {
							foundItem = true;
							section.AddItem(item);
						}
					}
					// ContainsItems stays false when every element fails to read into an item.
					if (foundItem) {
						section.ContainsItems = true;
					}
				}
			}
			catch (Exception) {
				throw;
			}
			SetDisplayNameIfInternal(section);
			return section;
		}

		/// <summary>
		/// Writes a list section of type T and section items to an XML section file.
		/// </summary>
		/// <param name="filePath">The file path to save the list of type T.</param>
		/// <param name="section">A list section of type T.</param>
		/// <returns>True if operation was successful, False otherwise.</returns>
		private bool InternalWriteSectionToFilePath(string filePath, XmlFileDataManagerSection<T> section)
		{
			if (string.IsNullOrEmpty(filePath)) {
				throw new System.ArgumentNullException("filePath");
			}
			if (section == null) {
				throw new System.ArgumentNullException("section");
			}
			XDocument doc = new XDocument();
			XElement listElem = new XElement(ListXmlName);
			doc.Add(listElem);
			if (section.IsInternal) {
				listElem.Add(new XElement("internal", StringHelpers.BoolToString_English(true)));
			}
			if (section.IsReadOnly) {
				listElem.Add(new XElement("readonly", StringHelpers.BoolToString_English(true)));
			}
			if (!string.IsNullOrEmpty(section.Description)) {
				listElem.Add(new XElement("description", section.Description));
			}

			XElement items = new XElement(ListItemContainerXmlName);
			listElem.Add(items);
			foreach (T item in section.Items) {
				XElement itemElem = _elemReaderWriter.WriteElement(item);
				if (itemElem != null) {
					items.Add(itemElem);
				}
			}
			doc.Save(filePath);
			return true;
		}

		/// <summary>
		/// Loads an XML document preserving whitespace without resolving external resources.
		/// </summary>
		/// <param name="filePath">The XML file path to load.</param>
		/// <returns>The loaded XML document.</returns>
		private static XDocument LoadXmlDocument(string filePath)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// DTDs are parsed but with no resolver, so external entities are not fetched; entity
			// expansion is capped at 10,000,000 characters.
			settings.DtdProcessing = DtdProcessing.Parse;
			settings.MaxCharactersFromEntities = 10000000;
			settings.XmlResolver = null;
			using (XmlReader reader = XmlReader.Create(filePath, settings)) {
				return XDocument.Load(reader, LoadOptions.PreserveWhitespace);
			}
		}

		private void ConfigureElementReaderWriter()
		{
			if (ElementReaderWriter == null) {
				return;
			}
			// The reader-writer reads the item element name from this manager, so this must run
			// before every load or save.
			_elemReaderWriter.ElementXmlName = ListItemXmlName;
		}

		private bool IsElementValueTrue(XElement element)
		{
			return StringHelpers.StringToBool(element.Value.Trim());
		}

		private void SetDisplayNameIfInternal(XmlFileDataManagerSection<T> section)
		{
			if (section == null) {
				return;
			}
			if (section.IsInternal && !string.IsNullOrEmpty(section.Name)) {
				// Internal sections are shown with the application title as a prefix, e.g.
				// "(Title) Name".
				section.DisplayName = $"({MinoVel.Properties.Resources.AppTitle}) {section.Name}";
			}
		}
	}
}
