using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using log4net;

using Services.Encryption;

namespace InverterCertification
{
	/// <summary>
	/// Manages the reading and writing of an encrypted file that stores a collection of activated inverters.
	/// </summary>
	public static class ActivationManager
	{
		/// <summary>
		/// The encryption password used on the default activation file 
		/// (The "inverters.dat" file in the same folder as the program binaries).
		/// </summary>
		public const String DefaultPassword = "<encryption-password>";

		/// <summary>
		/// The default table name used in the file.
		/// </summary>
		private const String defaultTableName = "Inverter";

		/// <summary>
		/// Logger.
		/// </summary>
		private static readonly ILog log;


		/// <summary>
		/// Initializes static members of the <see cref="ActivationManager"/> class.
		/// </summary>
		static ActivationManager()
		{
			log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
			// Every read and write uses this shared value, so changing it makes files saved under
			// another password fail to decrypt.
			EncryptionPassword = DefaultPassword;
		}


		/// <summary>
		/// Gets or sets the encryption password.
		/// </summary>
		public static String EncryptionPassword { get; set; }


		/// <summary>
		/// Gets the state of inverter activation based on the content of the activation file.
		/// </summary>
		/// <returns>
		/// True, if inverter is found in the list provided and the list was successfuly 
		/// read, else false.
		/// </returns>
		/// <param name="serial">The inverter serial number.</param>
		/// <param name="inverterType">The inverter type.</param>
		/// <param name="activationFileName">Name of the activation file.</param>
		public static Boolean IsInverterActivated(String serial, String inverterType, String activationFileName)
		{
			if (serial == null)
			{
				throw new ArgumentNullException("serial");
			}

			if (inverterType == null)
			{
				throw new ArgumentNullException("inverterType");
			}

			if (activationFileName == null)
			{
				throw new ArgumentNullException("activationFileName");
			}

			// Null checks come first so a null argument reports its own parameter name.
			if (String.IsNullOrWhiteSpace(serial) || String.IsNullOrWhiteSpace(inverterType) || String.IsNullOrWhiteSpace(activationFileName))
			{
				throw new ArgumentException("Serial, inverterType or filename cannot be empty.");
			}

			try
			{
				var inverters = LoadActivatedInverters(activationFileName);
				// Find relies on the composite primary key set in GetInverterDataTable, and the
				// values must follow its column order: serial first, then type.
				return inverters.Rows.Find(new Object[] { serial, inverterType }) != null;
			}
			catch (CryptographicException)
			{
				// A file that cannot be decrypted or does not exist means not activated. Other
				// exceptions still propagate.
				return false;
			}
			catch (FileNotFoundException)
			{
				return false;
			}
		}


		/// <summary>
		/// Persists the inverter collection into encrypted file.
		/// </summary>
		/// <param name="inverters">The inverters data table to persist.</param>
		/// <param name="activationFileName">Name of the activation file.</param>
		/// <exception cref="System.ArgumentNullException">
		/// Argument 'inverters' is null.
		/// Argument 'activationFileName' is null.
		/// </exception>
		public static void PersistInverters(DataTable inverters, String activationFileName)
		{
			if (inverters == null)
			{
				throw new ArgumentNullException("inverters");
			}

			if (activationFileName == null)
			{
				throw new ArgumentNullException("activationFileName");
			}

			// The name is forced to match the table that GetInverterDataTable creates, so ReadXml
			// maps the saved rows back into it.
			inverters.TableName = defaultTableName;

			using (Stream stream = new MemoryStream())
			{
				inverters.WriteXml(stream, XmlWriteMode.WriteSchema);
				// Rewind after writing, otherwise ReadToEnd starts at the end and returns an empty
				// string.
				stream.Seek(0, SeekOrigin.Begin);

				using (StreamReader reader = new StreamReader(stream))
				{
					// The password, salt, hash name, iteration count, vector and key size must
					// match every Decrypt call in this class, or existing files can no longer be
					// read.
					String encryptedString = EncryptionService.Encrypt(reader.ReadToEnd(), EncryptionPassword, "<salt>", "SHA1", 2, "<init-vector>", 256);

					Byte[] data = Encoding.UTF8.GetBytes(encryptedString);

					// FileMode.Create truncates an existing file, so each save replaces the whole
					// file.
					using (FileStream file = new FileStream(activationFileName, FileMode.Create))
					{
						file.Write(data, 0, data.Length);
					}
				}
			}
		}


		/// <summary>
		/// Imports the activated inverters from an existing activation file to
		/// an activation file specified by the file name argument. If the existing 
		// activation file has any entries they will be preserved.
		/// </summary>
		/// <param name="newInverters">Data table that holds the recently activated inverters.</param>
		/// <param name="activationFile">The activation file.</param>
		/// <returns>
		/// Number of new entries added to the list of activated inverters.
		/// </returns>
		public static Int32 ImportActivatedInverters(DataTable newInverters, String activationFile)
		{
			if (newInverters == null)
			{
				throw new ArgumentNullException("newInverters");
			}

			if (String.IsNullOrWhiteSpace(activationFile))
			{
				throw new ArgumentException("Value is null or empty", "activationFile");
			}

			// If the activation file doesn't exist this will remain an empty data table
			DataTable existingInverters = new DataTable();

			try
			{
				existingInverters = LoadActivatedInverters(activationFile);
			}
			catch (FileNotFoundException)
			{
				// The activation file does not exist.
				// Do nothing, we will try to create a new file on save.
			}

			// Count the existing entries
			Int32 currentCount = existingInverters.Rows.Count;

			// Merge the new inverters with the existing ones, 
			// preserving the original data legacy
			existingInverters.Merge(newInverters, false);

			// Count the resulting entries
			Int32 newCount = existingInverters.Rows.Count;

			// The merged table is written back even when nothing new was added.
			PersistInverters(existingInverters, activationFile);

			// Return the number of new entries imported
			return newCount - currentCount;
		}


		/// <summary>
		/// Loads the activated inverters from an encrypted xml file.
		/// </summary>
		/// <returns>Data table with an entry per inverter activated.</returns>
		public static DataTable LoadActivatedInverters(String filename)
		{
			if (String.IsNullOrWhiteSpace(filename))
			{
				throw new ArgumentNullException("filename");
			}

			DataTable result = ActivationManager.GetInverterDataTable();

			try
			{
				using (StreamReader file = new StreamReader(filename))
				{
					String decryptedString = EncryptionService.Decrypt(file.ReadToEnd(), EncryptionPassword, "<salt>", "SHA1", 2, "<init-vector>", 256);

					// Empty decrypted text leaves the table with its schema but no rows.
					if (!String.IsNullOrEmpty(decryptedString))
					{
						using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(decryptedString)))
						{
							result.ReadXml(stream);
						}
					}
				}
			}
			catch (DirectoryNotFoundException exception)
			{
				log.Warn("Part of the path cannot be resolved. Returning empty table.", exception);
				// Rethrown as FileNotFoundException so callers that only catch that type treat a
				// missing folder the same as a missing file.
				throw new FileNotFoundException(String.Empty, exception);
			}
			catch (FileNotFoundException exception)
			{
				log.Warn("File not found. Returning empty table.", exception);
				throw;
			}
			catch (CryptographicException exception)
			{
				log.Warn("Unable to decrypt, possibly because of different password. Returning empty table.", exception);
				throw;
			}
			catch (FormatException exception)
			{
				log.Warn("Unable to decrypt. File may have an invalid format structure.");
				// Rethrown as CryptographicException so IsInverterActivated answers false for
				// unreadable content instead of letting the exception escape.
				throw new CryptographicException(String.Empty, exception);
			}

			return result;
		}

		/// <summary>
		/// Verifies if the file was encrypted using the same password and
		/// has a structure that fits the data table schema.
		/// </summary>
		public static Boolean IsCryptedFileValid(String filename)
		{
			try
			{
				using (StreamReader file = new StreamReader(filename))
				{
					EncryptionService.Decrypt(file.ReadToEnd(), EncryptionPassword, "<salt>", "SHA1", 2, "<init-vector>", 256);
				}

				return true;
			}
			catch (FileNotFoundException exception)
			{
				log.Warn("File not found. Returning false.", exception);
				return false;
			}
			catch (CryptographicException exception)
			{
				log.Warn("Unable to decrypt, possibly because of different password or different file structure. Returning false.", exception);
				return false;
			}
		}

		public static DataTable GetInverterDataTable()
		{
			DataTable inverters = new DataTable();
			inverters.TableName = defaultTableName;
			inverters.Columns.Add("Serial", typeof(String));
			inverters.Columns.Add("InverterType", typeof(String));

			inverters.PrimaryKey = new DataColumn[] {
				inverters.Columns["Serial"],
				inverters.Columns["InverterType"]
			};

			return inverters;
		}
	}
}
