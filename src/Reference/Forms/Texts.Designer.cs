namespace MelriNo.Recording.Reference.Forms
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texts()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Recording.Reference.Forms.Texts", typeof(Texts).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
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

        /// <summary>
        ///   Looks up a localized string similar to Aplicar si es aplicable.
        /// </summary>
        internal static string RrsdApplyAutomatic
        {
            get
            {
                return ResourceManager.GetString("RrsdApplyAutomatic", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Aplicar a los registros abiertos.
        /// </summary>
        internal static string RrsdApplyToAllOpenedRecordings
        {
            get
            {
                return ResourceManager.GetString("RrsdApplyToAllOpenedRecordings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Aplicar a:.
        /// </summary>
        internal static string RrsdApplyToCaption
        {
            get
            {
                return ResourceManager.GetString("RrsdApplyToCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Aplicar al registro actual.
        /// </summary>
        internal static string RrsdApplyToCurrentRecording
        {
            get
            {
                return ResourceManager.GetString("RrsdApplyToCurrentRecording", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Regisro de referencia.
        /// </summary>
        internal static string RrsdCaption
        {
            get
            {
                return ResourceManager.GetString("RrsdCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ajustes de recuperación de canal.
        /// </summary>
        internal static string RrsdChannelReferenceSettingsCaption
        {
            get
            {
                return ResourceManager.GetString("RrsdChannelReferenceSettingsCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ajustes recuperación comunes.
        /// </summary>
        internal static string RrsdCommonReferenceSettingsCaption
        {
            get
            {
                return ResourceManager.GetString("RrsdCommonReferenceSettingsCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to |Registros de referencia (*.herf4).
        /// </summary>
        internal static string RrsdLoadReferenceFilter
        {
            get
            {
                return ResourceManager.GetString("RrsdLoadReferenceFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Registro de referencia:.
        /// </summary>
        internal static string RrsdReferenceRecordingCaption
        {
            get
            {
                return ResourceManager.GetString("RrsdReferenceRecordingCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Usar los ajustes de los ejes.
        /// </summary>
        internal static string RrsdUseAxisSettings
        {
            get
            {
                return ResourceManager.GetString("RrsdUseAxisSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Usar el color del canal.
        /// </summary>
        internal static string RrsdUseChannelColor
        {
            get
            {
                return ResourceManager.GetString("RrsdUseChannelColor", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Usar la escala de unidad actual.
        /// </summary>
        internal static string RrsdUseChannelCurrentRange
        {
            get
            {
                return ResourceManager.GetString("RrsdUseChannelCurrentRange", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Utilizar el nombre del canal.
        /// </summary>
        internal static string RrsdUseChannelName
        {
            get
            {
                return ResourceManager.GetString("RrsdUseChannelName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Usar la visibilidad del canal.
        /// </summary>
        internal static string RrsdUseChannelVisibility
        {
            get
            {
                return ResourceManager.GetString("RrsdUseChannelVisibility", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Utilizar el registro actual como registro de referencia.
        /// </summary>
        internal static string RrsdUseCurrentRecordingAsReferenceRecording
        {
            get
            {
                return ResourceManager.GetString("RrsdUseCurrentRecordingAsReferenceRecording", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Usar los ajustes de tiempo.
        /// </summary>
        internal static string RrsdUseTimeSettings
        {
            get
            {
                return ResourceManager.GetString("RrsdUseTimeSettings", resourceCulture);
            }
        }
    }
}
