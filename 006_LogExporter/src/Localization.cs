/*
 * Chooses the UI culture from an LCID. If the LCID is not a valid culture, or if no resource set
 * exists for exactly that culture, it falls back to 1033 (English, United States). The chosen
 * culture is written to Thread.CurrentUICulture, which later parameterless GetString calls rely
 * on.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace LogExporter
{
    public class Localization
    {
        public CultureInfo CurrentCulture { get; private set; }

        public Localization()
        {
        }

        public void SetLanguage(ref ResourceManager ResManager, int optional_lcid=1033)
        {
            int lcid_default = 1033;
            int lcid = optional_lcid;
            this.CurrentCulture = null;

            try
            {
                // An LCID that names no culture makes this constructor throw an ArgumentException,
                // which the catch below turns into the 1033 fallback.
                CultureInfo tcc = new CultureInfo(lcid);
                this.CurrentCulture = tcc;
            }
            catch (ArgumentException)
            {
                CultureInfo tcc = new CultureInfo(lcid_default);
                this.CurrentCulture = tcc;
            }

            Thread.CurrentThread.CurrentUICulture = this.CurrentCulture;

            // The arguments allow the set to be loaded now but forbid falling back to parent
            // cultures, so null means that no resources exist for exactly this culture.
            if (ResManager.GetResourceSet(this.CurrentCulture, true, false) == null)
            {
                CultureInfo tcc = new CultureInfo(lcid_default);
                this.CurrentCulture = tcc;

                Thread.CurrentThread.CurrentUICulture = this.CurrentCulture;
                ResourceSet resourceSet = ResManager.GetResourceSet(this.CurrentCulture, true, false);
            }
        }
    }

    public class ResMgr
    {
        /// <summary>
        /// Shorthand for a lookup through the shared manager, using the current UI culture.
        /// </summary>
        public static string GetString(string strIDS)
        {
            return g_ResourceManager.RMngr.GetString(strIDS);
        }
    }
}
