using System;
using System.Reflection;
using System.IO;

namespace DistanceMeter
{
	internal class GetAssemblyInfo
	{
		public static string AssemblyTitle
		{
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);

                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];

                    if (titleAttribute.Title != "")
                    {
                        return titleAttribute.Title;
                    }
                }

                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
		}

		public static string AssemblyVersion
		{
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
		}

		public static string AssemblyDescription
		{
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);

                if (attributes.Length == 0)
                {
                    return String.Empty;
                }

                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
		}

		public static string AssemblyProduct
		{
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);

                if (attributes.Length == 0)
                {
                    return String.Empty;
                }

                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
		}

		public static string AssemblyCopyright
		{
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

                if (attributes.Length == 0)
                {
                    return String.Empty;
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
		}

		public static string AssemblyCompany
		{
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);

                if (attributes.Length == 0)
                {
                    return String.Empty;
                }

                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
		}
	}
}
