using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;


namespace SELVARA.Console
{
	/// <summary>
	///  Support signing config files  which are under dynamic release control, using Digest algo
	///    with secret shared key 
	/// </summary>


	public class SIGNMgr
	{
		/// <summary>
		///   Check if file was changed. File should already be signed, so the sig for it gets stored alongside the file.  
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="fileContentType"> </param>
		/// <returns></returns>
			public static bool File_Sig_Changed(string filePath, CONTENT_TYPE fileContentType)
			{
				byte[] newFileSig;
				byte[] oldFileContentSig;

				return File_Sig_Changed(filePath, fileContentType, SIGNATURE_TYPE.X_SHA_512_S, out  newFileSig, out oldFileContentSig);
			}



		/// <summary>
		///   Check if file was changed. File should already be signed, so the sig for it gets stored alongside the file.  
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="sigType"> </param>
		/// <returns></returns>
			public static bool File_Sig_Changed(string filePath, CONTENT_TYPE fileContentType, SIGNATURE_TYPE sigType)
			{
				byte[] newFileSig;
				byte[] oldFileContentSig;

				return File_Sig_Changed(filePath, fileContentType, sigType, out newFileSig, out oldFileContentSig);
			}


		/// <summary>
		///   Check if file was changed. File should already be signed, so the sig for it gets stored alongside the file.  
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="fileContentType"> </param>
		/// <param name="sigType"> </param>
		/// <param name="newFileSig"> </param> 
		/// <returns></returns>
		public static bool File_Sig_Changed(string filePath, CONTENT_TYPE fileContentType, SIGNATURE_TYPE sigType, out byte[] newFileSig)
			{
				byte[] oldFileContentSig;
				return File_Sig_Changed(filePath, fileContentType, sigType, out newFileSig, out oldFileContentSig);
			}


			/// <summary>
			/// Returns true when no stored signature can be compared, including when the file is
			/// missing or empty, the signature cannot be computed, or the .asig file is unreadable
			/// or of another length. Only equal-length, byte-equal digests give false.
			/// </summary>
			public static bool File_Sig_Changed(string filePath, CONTENT_TYPE fileContentType, SIGNATURE_TYPE sigType, out byte[] newFileSig, out byte[] oldFileContentSig)
		{
				oldFileContentSig = newFileSig = null;
				try
				{
					newFileSig = Sign_File(filePath, fileContentType, sigType);

					if (newFileSig != null)
					{
						try
						{
							// A read failure leaves oldFileContentSig null, so it counts as
							// changed instead of throwing.
							if (File.Exists(filePath + ".asig"))
								oldFileContentSig = BaseRout.ReadAllBytes(filePath + ".asig");
						}catch {}

						// A length mismatch, such as a truncated .asig, falls through to the final
						// true without comparing bytes.
						if (oldFileContentSig != null  &&  oldFileContentSig.Length == newFileSig.Length)
						{
						  for (int j = 0; j < newFileSig.Length; j++)
						    if (newFileSig[j] != oldFileContentSig[j])
						      	return true;
						  return false;
						}
					}
				}
				catch
				{

				}
				return true;
			}



		/// <summary>
		/// Returns null for a missing or empty file or on any exception, so callers cannot tell
		/// these cases apart.
		/// </summary>
		public static byte[] Sign_File(string filePath, CONTENT_TYPE contentType, SIGNATURE_TYPE sigType)
			{
				byte[] fileSig = null;
				try
				{
					if (File.Exists(filePath))
					{
						byte[] data = BaseRout.ReadAllBytes(filePath);

						if (data != null && data.Length != 0)
						{
							byte[] data_to_sign = null;
							//  filter out irrelevant rows
							switch (contentType)
							{
								// Tag-value files are normalized so that edits to comments, layout
								// or line order alone keep the digest stable; other types are
								// digested byte for byte.
								case CONTENT_TYPE.SELVARA_TLV_FILE:
									data_to_sign = Extract_Relevant_Data(data, CONTENT_TYPE.SELVARA_TLV_FILE);
									break;
								default:
									data_to_sign = new byte[data.Length];
									Array.Copy(data, data_to_sign, data.Length);
									break;
							}

							fileSig = Sign_Data(data_to_sign, sigType);

						}
					}
				}
				catch
				{

				}
				return fileSig;
			}


		/// <summary>
		///  Signs the file and stores the signature alongside it.
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="fileContentType"> </param>
		/// <param name="sigType"> </param>
		///   <returns> true if write success </returns>
		public static bool Write_File_Sig(string filePath, CONTENT_TYPE fileContentType, SIGNATURE_TYPE sigType)
			{
				try
				{
					byte[] sig = Sign_File(filePath, fileContentType, sigType);

					return Write_File_Sig(filePath, sig);
				}
				catch
				{
					return false;
				}
			}

		/// <summary>
		///  Stores the given signature alongside the file.
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="newFileSig"> </param>
		/// <returns> true if write success </returns>
		public static bool Write_File_Sig(string filePath, byte[] newFileSig)
			{
				try
				{
					// A null signature, which Sign_File returns on failure, makes WriteAllBytes
					// throw, and this method then returns false.
					File.WriteAllBytes(filePath + ".asig", newFileSig);
					return true;
				}
				catch
				{
					return false;
				}
			}




			/// <summary>
			/// Returns null for blank lines, lines starting with '/', and lines with fewer than two
			/// fields. A "//" at position 0 is already caught by the '/' check, so only I &gt; 0
			/// needs truncation.
			/// </summary>
			static string[] Parse_TLV_Line(string line)
			{
				// Upper-casing first makes tags and values match regardless of case.
				string S = line.Trim().ToUpper();
				if (S.Length == 0)
					return null;

				if (S.StartsWith("/"))
					return null;

				int I = S.IndexOf("//");
				if (I > 0)
					S = S.Substring(0, I).Trim();

				// split into at most three fields; the first and the third are kept
				string[] z = S.Split(" \t".ToCharArray(), 3, StringSplitOptions.RemoveEmptyEntries);

				// Example: "TAG 1 AB CD" splits into "TAG", "1", "AB CD", and the line normalizes
				// to "TAG ABCD"; the middle field never reaches the digest.
				if (z.Length < 2)
					return null;

				List<string> parts = new List<string>();

				parts.Add(z[0]);
				// With exactly two fields only the tag is kept, so "TAG 1" and "TAG 2" give the
				// same digest.
				if (z.Length > 2)
					parts.Add(z[2].Replace(" ", ""));

				return parts.ToArray();
			}


		/// <summary>
		///   filter out lines with comments and incorrect contents, order other lines by tag
		///   So effectively changing only comments or layout of the file won't change its "digest".
		/// </summary>
		/// <param name="fileContent"></param>
		/// <param name="contentType"> </param>
		/// <returns></returns>
			public static byte[] Extract_Relevant_Data(byte[] fileContent, CONTENT_TYPE contentType)
			{
				byte[] ret = null;

				switch (contentType)
				{
					case CONTENT_TYPE.SELVARA_TLV_FILE:
						SortedList<string, string[]> data = new SortedList<string, string[]>();

						{

							//  filter out comments and not-TLV lines
							string[] lines = BaseRout.GetString(fileContent).Split("\n\r".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

							foreach (string S in lines)
							{
								string[] parts = Parse_TLV_Line(S);

								if (parts == null)
									continue;

								string TAG = parts[0].ToUpper();
								// A duplicate tag replaces the earlier one, so only the last
								// occurrence of a tag affects the digest.
								if (data.ContainsKey(TAG))
									data[TAG] = parts;
								else
									data.Add(TAG, parts);
							}

							StringBuilder sb = new StringBuilder();
							for (int n = 0; n < data.Count; n++)
								sb.AppendLine(string.Join(" ", data[data.Keys[n]]));

							ret = BaseRout.GetBytes(sb.ToString());
							break;
						}

					default:
						return fileContent;
				}
				return ret;
			}




		/// <summary>
		/// Every signature type, including unknown values, goes through the salted SHA-512 branch,
		/// so the result is always 64 bytes unless an exception makes it null.
		/// </summary>
		public static byte[] Sign_Data(byte[] data, SIGNATURE_TYPE sigType)
			{
			    byte[] Res = null;
				try
				{

					switch (sigType)
					{
						case SIGNATURE_TYPE.X_SHA_512_S:
						default:
							string sSecSalt = "SECRET_SALT_PLACEHOLDER";
							// The salt is prefixed as text before the data, so the digest covers
							// the data after a round trip through BaseRout's string conversion,
							// not the raw bytes.
							byte[] aSecSalt = BaseRout.GetBytes(sSecSalt + BaseRout.GetString(data));

							using (SHA512Managed sha512Managed = new SHA512Managed())
							{
								Res = sha512Managed.ComputeHash(aSecSalt);
							}

							break;
					}
				}
				catch
				{ }
			    return Res;
		}


		/// <summary>
		/// One hasher is cached per thread through BaseRout, since a HashAlgorithm instance must
		/// not be shared across threads.
		/// </summary>
		private static SHA256 Sha256
		{
			get
			{
				SHA256Managed sha256 = BaseRout.GetThreadBasedObject("SHA256") as SHA256Managed;
				if (sha256 == null)
				{
					sha256 = new SHA256Managed();
					BaseRout.SetThreadBasedObject("SHA256", sha256);
				}
				return sha256;
			}
		}


		private static SHA512 Sha512
		{
			get
			{
				SHA512Managed sha512 = BaseRout.GetThreadBasedObject("SHA512") as SHA512Managed;
				if (sha512 == null)
				{
					sha512 = new SHA512Managed();
					BaseRout.SetThreadBasedObject("SHA512", sha512);
				}
				return sha512;
			}
		}




		/// <summary>
		/// Deletes any existing .asig first, so the first check on each file always reports a
		/// change and writes the signature; the second check should then find it unchanged.
		/// </summary>
		private static void RunTest()
		{
			string f1 = @"d:\tmp\tlv.cfg";
			string f2 = @"d:\tmp\other.cfg";
			if (File.Exists(f1 + ".asig"))
				File.Delete(f1 + ".asig");
			if (File.Exists(f2 + ".asig"))
				File.Delete(f2 + ".asig");


			byte[] f1ContentSig;
			if (File_Sig_Changed(f1, CONTENT_TYPE.SELVARA_TLV_FILE, SIGNATURE_TYPE.X_SHA_512_S, out f1ContentSig))
			{
				Write_File_Sig(f1, f1ContentSig);
			}

			if (File_Sig_Changed(f1, CONTENT_TYPE.SELVARA_TLV_FILE, SIGNATURE_TYPE.X_SHA_512_S))
				Write_File_Sig(f1, CONTENT_TYPE.SELVARA_TLV_FILE, SIGNATURE_TYPE.X_SHA_512_S);


			byte[] f2ContentSig;
			if (File_Sig_Changed(f2, CONTENT_TYPE.X_FILE, SIGNATURE_TYPE.X_SHA_512_S, out f2ContentSig))
			{
				Write_File_Sig(f2, f2ContentSig);
			}
			if (File_Sig_Changed(f2, CONTENT_TYPE.X_FILE, SIGNATURE_TYPE.X_SHA_512_S))
				Write_File_Sig(f2, CONTENT_TYPE.X_FILE, SIGNATURE_TYPE.X_SHA_512_S);

		}




			public enum SIGNATURE_TYPE
			{
				X_SHA_512_S,
			}

			/// <summary>
			///   Indicates how the content of a file is to be processed before digest calculation
			/// </summary>
			public enum CONTENT_TYPE
			{
				SELVARA_TLV_FILE,
				X_FILE
			}

	}



}
