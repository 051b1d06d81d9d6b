// Stand-in for the Infralution Licensing library (Infralution.Licensing.dll) and its
// authentication server. It holds only the members SportPro3 calls. It accepts no licence key
// and no activation: there is no vendor key here to check a key or an activation against, so
// every key is refused. The evaluation monitor does the real work: it keeps the date of first use
// in isolated storage under the product id and counts the days in use from it.
// AuthenticatedLicenseStatus, ICustomGenerator, ICustomer, ISale and TextEncoding are declared by
// the data library itself (src/Infralution/Licensing/SportPro3.cs).
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;

namespace Infralution.Licensing
{
    /// <summary>
    /// Information stored in a generated key (used by ICustomGenerator).
    /// </summary>
    public class CustomGeneratorData
    {
    }

    /// <summary>
    /// A licence decoded from a licence key.
    /// </summary>
    public class EncryptedLicense
    {
        private string sProductInfo;
        private int iSerialNo;

        public string ProductInfo
        {
            get { return sProductInfo; }
        }

        public int SerialNo
        {
            get { return iSerialNo; }
        }
    }

    /// <summary>
    /// A licence activated by the authentication server.
    /// </summary>
    public class AuthenticatedLicense
    {
        private string sProductInfo;

        public string ProductInfo
        {
            get { return sProductInfo; }
        }
    }

    /// <summary>
    /// Decodes licence keys and activations. Without the vendor's keys nothing decodes, so every
    /// key and every activation is refused.
    /// </summary>
    public class AuthenticatedLicenseProvider
    {
        private static string sParameters;

        /// <summary>
        /// The licence parameters (XML) used by the following calls.
        /// </summary>
        public static string Parameters
        {
            get { return sParameters; }
        }

        public static void SetParameters(string sXml)
        {
            sParameters = sXml;
        }

        /// <summary>
        /// Returns the licence held in the key, or null when the key is not valid: always null.
        /// </summary>
        public EncryptedLicense DecryptAuthenticationKey(string sParameters, string sKey)
        {
            return null;
        }

        /// <summary>
        /// Activates the key with the authentication server; there is none, so no key activates.
        /// </summary>
        public AuthenticatedLicense AuthenticateKey(string sKey)
        {
            return null;
        }

        /// <summary>
        /// Reads an activation from its text; no text holds one that can be checked.
        /// </summary>
        public AuthenticatedLicense ReadLicenseFromString(string sLicense)
        {
            return null;
        }

        /// <summary>
        /// Writes an activation as text; there is never one to write.
        /// </summary>
        public string WriteLicenseToString(AuthenticatedLicense oLicense)
        {
            return null;
        }

        /// <summary>
        /// Reads an activation from a file; no file holds one that can be checked.
        /// </summary>
        public AuthenticatedLicense ReadLicense(string sFileName)
        {
            return null;
        }

        public AuthenticatedLicenseStatus ValidateLicense(AuthenticatedLicense oLicense)
        {
            if (oLicense == null)
                return AuthenticatedLicenseStatus.Unvalidated;
            return AuthenticatedLicenseStatus.InvalidSignature;
        }
    }

    /// <summary>
    /// Licence provider for components (LicenseProviderAttribute). It grants no licence.
    /// </summary>
    public class EncryptedLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions)
                throw new LicenseException(type, instance);
            return null;
        }
    }

    /// <summary>
    /// Counts the days a product has been in use from the first use it recorded.
    /// </summary>
    public abstract class EvaluationMonitor
    {
        protected int iDaysInUse;
        protected bool bInvalid;

        /// <summary>
        /// Days in use, counting the day of first use as day 1.
        /// </summary>
        public int DaysInUse
        {
            get { return iDaysInUse; }
        }

        /// <summary>
        /// True when the record cannot be read or the clock was set back since the last use.
        /// </summary>
        public bool Invalid
        {
            get { return bInvalid; }
        }

        /// <summary>
        /// Works out DaysInUse and Invalid from the first and the last recorded use.
        /// </summary>
        protected void Evaluate(DateTime dtFirstUse, DateTime dtLastUse, DateTime dtNow)
        {
            bInvalid = (dtLastUse > dtNow) || (dtFirstUse > dtLastUse);
            iDaysInUse = (int)(dtNow.Date - dtFirstUse.Date).TotalDays + 1;
        }
    }

    /// <summary>
    /// Evaluation monitor whose record lives in the user's isolated storage (store of this
    /// assembly), in a file named after the product id. The record holds two lines: the first
    /// use and the last use, as UTC round-trip dates.
    /// </summary>
    public class IsolatedStorageEvaluationMonitor : EvaluationMonitor
    {
        public IsolatedStorageEvaluationMonitor(string sProductId)
        {
            DateTime dtNow = DateTime.UtcNow;
            string sFile = GetFileName(sProductId);

            using (IsolatedStorageFile oStore = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                if (oStore.GetFileNames(sFile).Length == 0)
                {
                    Write(oStore, sFile, dtNow, dtNow);
                    Evaluate(dtNow, dtNow, dtNow);
                    return;
                }

                DateTime dtFirstUse, dtLastUse;
                if (!Read(oStore, sFile, out dtFirstUse, out dtLastUse))
                {
                    bInvalid = true;
                    return;
                }

                Evaluate(dtFirstUse, dtLastUse, dtNow);
                // The last use only moves forward, so a clock set back stays detected.
                if (!bInvalid)
                    Write(oStore, sFile, dtFirstUse, dtNow);
            }
        }

        /// <summary>
        /// The product id with the characters a file name cannot hold replaced by '_'.
        /// </summary>
        private static string GetFileName(string sProductId)
        {
            string sName = sProductId ?? "";
            foreach (char c in Path.GetInvalidFileNameChars())
                sName = sName.Replace(c, '_');
            return sName + ".eval";
        }

        private static bool Read(IsolatedStorageFile oStore, string sFile, out DateTime dtFirstUse, out DateTime dtLastUse)
        {
            dtFirstUse = dtLastUse = DateTime.MinValue;
            try
            {
                using (StreamReader oReader = new StreamReader(new IsolatedStorageFileStream(sFile, FileMode.Open, FileAccess.Read, oStore)))
                {
                    return DateTime.TryParseExact(oReader.ReadLine(), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dtFirstUse)
                        && DateTime.TryParseExact(oReader.ReadLine(), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out dtLastUse);
                }
            }
            catch (IOException)
            {
                return false;
            }
        }

        private static void Write(IsolatedStorageFile oStore, string sFile, DateTime dtFirstUse, DateTime dtLastUse)
        {
            using (StreamWriter oWriter = new StreamWriter(new IsolatedStorageFileStream(sFile, FileMode.Create, FileAccess.Write, oStore)))
            {
                oWriter.WriteLine(dtFirstUse.ToString("o", CultureInfo.InvariantCulture));
                oWriter.WriteLine(dtLastUse.ToString("o", CultureInfo.InvariantCulture));
            }
        }
    }
}
