/*
 * An IOItem that doAction turns into a save or a delete of one file named fileName under
 * CommonApplicationData\eWellavio\folderName. Save serializes data as JSON through dataType,
 * passes that stream and a key string to Module1.eval_a, and writes the stream it returns to the
 * file. Both operations log errors instead of throwing them.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.Collections.Generic;

internal class StorageItem : Wellavio.IOItem
{
	private Wellavio.storageItemActions action;
	private object data;
	private Type dataType;
	private string fileName;
	private string folderName;
	
	public StorageItem(Wellavio.storageItemActions action, object data, Type dataType, string fileName, string folderName)
	{
		this.action = action;
		this.data = data;
		this.dataType = dataType;
		this.fileName = fileName;
		this.folderName = folderName;
	}

	public void Save()
	{
		try {
			string c;
			MemoryStream mStream;
			string d;
			MemoryStream str1;
			FileStream f;
			
			d = "ENCRYPTION_KEY_PLACEHOLDER";
			d = d.Replace("e", "f15");
			mStream = new MemoryStream();
			
			new System.Runtime.Serialization.Json.DataContractJsonSerializer(dataType).WriteObject(mStream, data);
			// Rewinds the stream after writing so that eval_a reads the JSON from its start.
			mStream.Position = 0;
			
			str1 = Module1.eval_a(mStream, d);
			
			c = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\eWellavio\\" + this.folderName;
			
			// Creates the folder on first save, including the eWellavio parent, since
			// CreateDirectory builds every missing level.
			if (!Directory.Exists(c)) {
				Directory.CreateDirectory(c);
			}
			
			// FileMode.Create replaces an existing file, so each save overwrites the whole earlier
			// content.
			f = new FileStream(c + "\\" + fileName, FileMode.Create);
			try {
				str1.CopyTo(f);
			} finally {
				f.Close();
			}
		} catch (Exception ex) {
			Wellavio.StoredLog.a("LoGPO001e", "Error: $1", Wellavio.StoredLog.eval_lu.eval_ck, -1, true, 0, "", ex.Message);
		}
	}

	public void Delete()
	{
		try {
			string str1 = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)+ "\\eWellavio\\" + this.folderName + "\\" + fileName;
			
			// A missing file is not an error; nothing happens.
			if (File.Exists(str1)) {
				File.Delete(str1);
			}
		} catch (Exception ex) {
			Wellavio.StoredLog.a("LoGPO001f", "Error: $1", Wellavio.StoredLog.eval_lu.eval_ck, -1, true, 0, "", ex.Message);
		}
	}

	/// <summary>
	/// Only ADD_OR_UPDATE and DELETE do anything; any other action value is ignored.
	/// </summary>
	public virtual void doAction()
	{
		try {
			var enumVal2 = action;
			
			if (enumVal2 == Wellavio.storageItemActions.ADD_OR_UPDATE) {
				this.Save();
			} else if (enumVal2 == Wellavio.storageItemActions.DELETE) {
				this.Delete();
			}
		} catch (Exception ex) {
			Wellavio.StoredLog.a("LoGPO0020", "Error: $1", Wellavio.StoredLog.eval_lu.eval_ck, -1, true, 0, "", ex.Message);
		}
	}
}
