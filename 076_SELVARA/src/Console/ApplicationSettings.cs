/*
 * Holds process-wide settings in static state: a GUI configuration XML document, a name-to-object
 * table, icon image lists and the per-user registry path Regbase. The static constructor builds
 * Regbase and, if an image folder can be found relative to the working directory, loads icons and
 * stores them in the table under "MainAppImages". One of the loadGuiSettings overloads must run
 * before getGuiNodeById, getPrompt or getLabel can find anything, since those query mConfigXml for
 * elements by type and id attribute. The registry helpers read and write string values under
 * HKEY_CURRENT_USER, beneath Regbase by default.
 */
using System;
using System.IO;
using System.Collections;

using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml;

namespace SELVARA.Console
{
	/// <summary>
	/// ApplicationSettings moves associated setting variables into static client variables from disk.
	/// </summary>
	public class ApplicationSettings
	{
		#region static variables

		private static XmlDocument mConfigXml;
		private static Hashtable localVariables = new Hashtable();

		private static ImageList mAppImages;
		private static ImageList mTreeImages;
		public static string Regbase;

		#endregion

		public struct PROMPTBASE
		{
			public const string ErrSevereMsg	= "ErrSevereMsg";
		}

		public struct LABELBASE
		{
			public const string ErrorMgrCaption	= "ErrorMgrCaption";
		}

		#region ctor
		static ApplicationSettings()
		{
			string AppVersion = Application.ProductVersion.Split(new Char[] {'.'})[0];
			AppVersion += "." + Application.ProductVersion.Split(new Char[] {'.'})[1];
			AppVersion = "2.1";

            // With AppVersion set just above, Regbase always ends in \2.1, as in
            // Software\<CompanyName>\<ProductName>\2.1, whatever ProductVersion holds.
            Regbase = "Software\\" + Application.CompanyName + "\\" + Application.ProductName + "\\" + AppVersion;

			try
			{
				// Each later probe overrides earlier ones, so the order of preference is Graphics
				// (when it has AppImages), then XML, then ..\..\XML, then ..\..\Graphics.
				string dir = "..\\..\\Graphics";
				if (Directory.Exists("..\\..\\XML")) 
					dir = "..\\..\\XML";
				if (Directory.Exists("XML")) 
					dir= "XML";
				if (Directory.Exists(@"Graphics\AppImages"))
					dir = "Graphics";

				// With no folder found, mConfigXml and mAppImages stay null; loadGuiSettings
				// creates the XML document later when needed.
				if (!Directory.Exists(dir))
					return;  

				mConfigXml = new XmlDocument();
				// A null XmlResolver keeps loads from fetching external resources such as DTDs or
				// entities.
				mConfigXml.XmlResolver = null;
				
				mTreeImages = new ImageList();

				mAppImages = SELVARA.GUI.ImageListFactory.createImageList(dir + @"\AppImages", "*.ico");
				// This overload takes the list built above, and its result replaces mAppImages.
				mAppImages = SELVARA.GUI.ImageListFactory.createImageList(mAppImages, dir + @"\NamedImages", "*.ico");

				// Stored before the TreeImages step below reassigns mAppImages.
				putenv("MainAppImages", mAppImages);

				if (BaseRout.FileExists(dir + @"\NamedImages\allIcons.zip")) 
					SELVARA.GUI.ImageListFactory.createImageList_Zip(dir + @"\NamedImages\allIcons.zip");

				if (BaseRout.FileExists(dir + @"\allIcons.zip")) 
					SELVARA.GUI.ImageListFactory.createImageList_Zip(dir + @"\allIcons.zip");

				mAppImages = SELVARA.GUI.ImageListFactory.createImageList(mAppImages, dir + @"\TreeImages", "*.ico");
			}
			catch
			{
				// Any failure in the loading steps leaves an empty image list rather than null;
				// mConfigXml keeps whatever state it had reached.
				mAppImages = new ImageList();
			}
		}
		#endregion

		public static string GetRegistry(string Parameter)
		{
			return GetRegistry(Regbase, Parameter);
		}

		/// <summary>
		/// CreateSubKey opens the key or creates it, so even a read leaves the key in the registry;
		/// a missing value gives "".
		/// </summary>
		public static string GetRegistry(string SubKey, string Parameter)  //just for the default reg
		{
			//Never uses Read only
			RegistryKey rkBase = Registry.CurrentUser.CreateSubKey(SubKey);
			if (rkBase != null)
			{
				string sValue = (string)rkBase.GetValue(Parameter);
				if (sValue != null)
				{
					return sValue;
				}
			}

			return "";
		}

		/// <summary>
		/// Unlike GetRegistry, this opens the key read-only without creating it, and any exception
		/// also yields "".
		/// </summary>
		public static string ReadRegistry(string SubKey, string Parameter)
		{
			try
			{
				RegistryKey rkBase = Registry.CurrentUser.OpenSubKey(SubKey);
				if (rkBase != null)
				{
					string sValue = (string)rkBase.GetValue(Parameter);
					if (sValue != null)
					{
						return sValue;
					}
				}
			}
			catch {}

			return "";
		}

		public static bool SetRegistry( string Parameter, string sValue)
		{
			return SetRegistry(Regbase, Parameter, sValue);
		}

		/// <summary>
		/// The result is always false, even when the write succeeds; failures surface as exceptions
		/// from the registry calls.
		/// </summary>
		public static bool SetRegistry(string SubKey, string Parameter, string sValue)  //just for the default reg
		{
			//this is meaningless in hte non-install
			RegistryKey rkBase = Registry.CurrentUser.CreateSubKey(SubKey);
			rkBase.SetValue(Parameter, sValue);
			return false;
		}

		public static void loadGuiSettings(string configXmlFile)
		{
			try 
			{
				if (mConfigXml == null) 
				{
					mConfigXml = new System.Xml.XmlDocument();
					mConfigXml.XmlResolver = null;
				}
				// The path is tried as given, then two folders up from the working directory; if
				// neither exists, Load throws and the catch ends the application.
				if (System.IO.File.Exists(configXmlFile)) mConfigXml.Load(configXmlFile); 
				else mConfigXml.Load("..\\..\\" + configXmlFile);
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Fatal Error: Can not initialize application settings.\n" + e.Message.ToString(),
							"RTSExplorer Is Closing", MessageBoxButtons.OK, MessageBoxIcon.Hand); 

				BaseRout.Abend(1012, "Getting out (loadGuiSettings 1)...", e);
			}
		}


		public static void loadGuiSettings(string configXmlFile, bool isXMLFragment)
		{
			try 
			{
				if (mConfigXml == null) 
				{
					mConfigXml = new System.Xml.XmlDocument();
					mConfigXml.XmlResolver = null;
				}

				// Here configXmlFile holds the XML markup itself, parsed by LoadXml, and replaces
				// any document loaded before.
				mConfigXml.LoadXml(configXmlFile);
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Fatal Error: Can not initialize application settings.\n" + e.Message.ToString(),
					"RTSExplorer Is Closing", MessageBoxButtons.OK, MessageBoxIcon.Hand); 
				
				BaseRout.Abend(1013, "Getting out (loadGuiSettings 2)...", e);
			}
		}

		public static void putenv( string varName, object varData)
		{
			// Adds a new name or replaces the value of an existing one; a null varName makes
			// Hashtable throw.
			if (localVariables.Contains(varName)) localVariables[varName] = varData;
			else localVariables.Add(varName, varData);
		}

		public static object getenv( string varName)
		{
			// Returns null both for an unknown name and for a name stored with a null value.
			if (localVariables.Contains(varName)) return localVariables[varName];
			return null;
		}

		public static XmlNode getGuiNodeById(string nodeType, string nodeId, string overrideNodeId)
		{
			try 
			{
				// The id goes inside a double-quoted XPath literal, so an id containing a quote
				// returns null instead of breaking the expression. For example, type "Prompt" and
				// id "ErrSevereMsg" give //Prompt[attribute::id="ErrSevereMsg"].
				if (nodeId.IndexOf("\"") >= 0) return null;
				string expr = String.Format("//{0}[attribute::id=\"{1}\"]", nodeType, nodeId);
				XmlNodeList nodes = mConfigXml.SelectNodes(expr);

				XmlNode node = null;
				// Only the first match is used. With an override, a clone carrying the new id is
				// returned and the document is left untouched. Otherwise the live node comes back,
				// so edits to it change mConfigXml. If nothing matches, the plain branch returns
				// null, while the override branch throws into the catch.
				if (overrideNodeId != null && overrideNodeId.Length > 0) 
				{
					node = nodes[0].Clone();
					node.Attributes["id"].Value = overrideNodeId;
				} 
				else 
				{
					node = nodes[0];
				}

				return node;
			}
			catch (System.Exception error)
			{
				string message = string.Format("error processing node: <{0} id={1}>", nodeType, nodeId); 
				System.Windows.Forms.MessageBox.Show(message + "   " + error.ToString());
				// The caller gets a new exception whose message names the node, after the message
				// box has been shown.
				throw new System.Exception(message);
			}
		}

		public static string getPrompt(string promptId)
		{
			try
			{
				XmlNode promptNode = getGuiNodeById("Prompt", promptId, null);
				// Returns the first child's text, e.g. <Prompt id="X">Text</Prompt> gives "Text";
				// failures are logged and yield null.
				if (promptNode != null && promptNode.FirstChild != null)
					return promptNode.FirstChild.Value;
			}	
			catch(Exception e)
			{
				BaseRout.LogException(e, String.Format("Error : getPrompt failed: {0}", e.Message));
			}
			return null;
		}

		public static string getLabel(string labelId)
		{
			try
			{
				XmlNode labelNode = getGuiNodeById("Label", labelId, null);
				if (labelNode != null && labelNode.FirstChild != null)
					return labelNode.FirstChild.Value;
			}	
			catch(Exception e)
			{
				BaseRout.LogException(e, String.Format("Error : getLabel failed: {0}", e.Message));
			}
			return null;
		}

		/// <summary>
		/// Returns the shared live document, not a copy.
		/// </summary>
		public static XmlDocument getGuiXmlDoc()
		{
			return mConfigXml;
		}


	}
}
