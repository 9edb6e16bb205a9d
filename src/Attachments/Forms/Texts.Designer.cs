namespace MelriNo.Recording.Attachments.Forms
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MelriNo.Recording.Attachments.Forms.Texts", typeof(Texts).Assembly);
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
        ///   Looks up a localized string similar to Add.
        /// </summary>
        internal static string AdButtonAdd
        {
            get
            {
                return ResourceManager.GetString("AdButtonAdd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string AdButtonDelete
        {
            get
            {
                return ResourceManager.GetString("AdButtonDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attachments.
        /// </summary>
        internal static string AdCaption
        {
            get
            {
                return ResourceManager.GetString("AdCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The following file was not added because the attachments would exceed their maximum size:.
        /// </summary>
        internal static string AdErrorAdd
        {
            get
            {
                return ResourceManager.GetString("AdErrorAdd", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add attachments.
        /// </summary>
        internal static string AdErrorAddCaption
        {
            get
            {
                return ResourceManager.GetString("AdErrorAddCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The temporary file for viewing the attachment could not be created..
        /// </summary>
        internal static string AdErrorCreateTempFile
        {
            get
            {
                return ResourceManager.GetString("AdErrorCreateTempFile", resourceCulture);
            }
        }
    }
}
