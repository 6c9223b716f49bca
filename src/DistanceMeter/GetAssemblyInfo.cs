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
                object[] assembly = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);

                if (assembly.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)assembly[0];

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
                object[] assembly = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);

                if (assembly.Length == 0)
                {
                    return String.Empty;
                }

                return ((AssemblyDescriptionAttribute)assembly[0]).Description;
            }
		}

		public static string AssemblyProduct
		{
            get
            {
                object[] assembly = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);

                if (assembly.Length == 0)
                {
                    return String.Empty;
                }

                return ((AssemblyProductAttribute)assembly[0]).Product;
            }
		}

		public static string AssemblyCopyright
		{
            get
            {
                object[] assembly = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

                if (assembly.Length == 0)
                {
                    return String.Empty;
                }
                return ((AssemblyCopyrightAttribute)assembly[0]).Copyright;
            }
		}

		public static string AssemblyCompany
		{
            get
            {
                object[] assembly = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);

                if (assembly.Length == 0)
                {
                    return String.Empty;
                }

                return ((AssemblyCompanyAttribute)assembly[0]).Company;
            }
		}
	}
}
