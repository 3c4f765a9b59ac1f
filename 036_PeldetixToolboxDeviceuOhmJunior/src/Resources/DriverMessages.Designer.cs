namespace Peldetix.Toolbox.Device.uOhmJunior.Resources
{
	[System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
	internal class DriverMessages
	{        
		private static System.Resources.ResourceManager resourceMan;
		
		private static System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal DriverMessages()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if ((object.ReferenceEquals(resourceMan, null)))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Peldetix.Toolbox.Device.uOhmJunior.Resources.DriverMessages", typeof(DriverMessages).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static string BOOT_LOADER_UNSUPPORTED
		{
			get
			{
				return ResourceManager.GetString("BOOT_LOADER_UNSUPPORTED", resourceCulture);
			}
		}

		internal static string COM_INTERFACE
		{
			get
			{
				return ResourceManager.GetString("COM_INTERFACE", resourceCulture);
			}
		}

		internal static string COMMUNICATION_ERROR
		{
			get
			{
				return ResourceManager.GetString("COMMUNICATION_ERROR", resourceCulture);
			}
		}

		internal static string EMERGENCY_PRESSED
		{
			get
			{
				return ResourceManager.GetString("EMERGENCY_PRESSED", resourceCulture);
			}
		}

		internal static string FIRMWARE
		{
			get
			{
				return ResourceManager.GetString("FIRMWARE", resourceCulture);
			}
		}

		internal static string FIRMWARE_FILE_NOT_FOUND
		{
			get
			{
				return ResourceManager.GetString("FIRMWARE_FILE_NOT_FOUND", resourceCulture);
			}
		}

		internal static string FIRMWARE_NOT_ERASED
		{
			get
			{
				return ResourceManager.GetString("FIRMWARE_NOT_ERASED", resourceCulture);
			}
		}

		internal static string INVALID_FIRMWARE_FILE
		{
			get
			{
				return ResourceManager.GetString("INVALID_FIRMWARE_FILE", resourceCulture);
			}
		}

		internal static string NO_CONNECTION
		{
			get
			{
				return ResourceManager.GetString("NO_CONNECTION", resourceCulture);
			}
		}

		internal static string NO_ERROR
		{
			get
			{
				return ResourceManager.GetString("NO_ERROR", resourceCulture);
			}
		}

		internal static string NO_FIRMWARE_LOADED
		{
			get
			{
				return ResourceManager.GetString("NO_FIRMWARE_LOADED", resourceCulture);
			}
		}

		internal static string OK
		{
			get
			{
				return ResourceManager.GetString("OK", resourceCulture);
			}
		}

		internal static string OUT_OF_RANGE
		{
			get
			{
				return ResourceManager.GetString("OUT_OF_RANGE", resourceCulture);
			}
		}

		internal static string OVERLOAD
		{
			get
			{
				return ResourceManager.GetString("OVERLOAD", resourceCulture);
			}
		}

		internal static string PRODUCT_NAME
		{
			get
			{
				return ResourceManager.GetString("PRODUCT_NAME", resourceCulture);
			}
		}

		internal static string PROTOCOL_VIOLATION
		{
			get
			{
				return ResourceManager.GetString("PROTOCOL_VIOLATION", resourceCulture);
			}
		}

		internal static string STOP_BUTTON_PRESSED
		{
			get
			{
				return ResourceManager.GetString("STOP_BUTTON_PRESSED", resourceCulture);
			}
		}

		internal static string SYNTAX_ERROR
		{
			get
			{
				return ResourceManager.GetString("SYNTAX_ERROR", resourceCulture);
			}
		}

		internal static string TIMEOUT
		{
			get
			{
				return ResourceManager.GetString("TIMEOUT", resourceCulture);
			}
		}

		internal static string UNKNOWN_CODE
		{
			get
			{
				return ResourceManager.GetString("UNKNOWN_CODE", resourceCulture);
			}
		}

		internal static string UOF_FILE_TYPE
		{
			get
			{
				return ResourceManager.GetString("UOF_FILE_TYPE", resourceCulture);
			}
		}
	}
}
