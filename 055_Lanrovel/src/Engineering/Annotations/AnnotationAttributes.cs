namespace Lanrovel.Engineering.Annotations
{
    using System;

    /// <summary>
    /// Specifies list of layout format to use for views search inside areas.
    /// </summary>
    /// <remarks>
    /// Format items might contain next placeholders: {0} - view name, {1} - controller name, {2} - area name
    /// </remarks>
    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The constructor ignores the format; the attribute only marks the assembly, and repeats
        /// are allowed so several formats can be listed.
        /// </summary>
        public AspMvcAreaViewLocationFormatAttribute(string format) { }
    }

    /// <summary>
    /// Specifies list of layout format to use for masters search on partial views.
    /// </summary>
    /// <remarks>
    /// Format items might contain next placeholders: {0} - view name, {1} - controller name
    /// </remarks>
    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcMasterLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format is not stored; only the presence of the attribute on the assembly matters.
        /// </summary>
        public AspMvcMasterLocationFormatAttribute(string format) { }
    }

    /// <summary>
    /// Specifies list of layout format to use for partial views search inside areas.
    /// </summary>
    /// <remarks>
    /// Format items might contain next placeholders: {0} - view name, {1} - controller name, {2} - area name
    /// </remarks>
    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format is not stored; several of these may be applied to one assembly.
        /// </summary>
        public AspMvcPartialViewLocationFormatAttribute(string format) { }
    }

    /// <summary>
    /// Specifies list of layout format to use for views search outside areas.
    /// </summary>
    /// <remarks>
    /// Format items might contain next placeholders: {0} - view name, {1} - controller name
    /// </remarks>
    [AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class AspMvcViewLocationFormatAttribute : Attribute
    {
        /// <summary>
        /// The format is not stored; several of these may be applied to one assembly.
        /// </summary>
        public AspMvcViewLocationFormatAttribute(string format) { }
    }


    /// <summary>
    /// ASP.NET MVC: Master
    /// <br/>
    /// Indicates that parameter is Asp.Net MVC master page. Allows inplace editing<br/>
    /// Parameter should be typed as <c>System.String</c>
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcMasterAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC: Model Type<br/>
    /// Indicates that parameter is ASP.NET MVC model type. Allows inplace editing
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcModelTypeAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC: Partial<br/>
    /// Indicates that method is an ASP.NET MVC Partial View. Allows inplace action and view name lookup
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
    public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute { }

    /// <summary>
    /// Marker with no members; it may be placed on a class or a method.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method)]
    public sealed class AspMvcSupressViewErrorAttribute : System.Attribute { }

    /// <summary>
    /// ASP.NET MVC: DisplayTemplate<br/>
    /// Value should be a valid ASP.NET MVC Display Template name, located in [DisplayTemplates] directory
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcDisplayTemplateAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC: EditorTemplate<br/>
    /// Value should be a valid ASP.NET MVC Editor Template name, located in [EditorTemplates] directory
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcEditorTemplateAttribute : Attribute { }

    /// <summary>
    /// ASP.NET MVC: Template
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Parameter)]
    public sealed class AspMvcTemplateAttribute : Attribute { }


    /// <summary>
    /// ASP.NET MVC: View<br/>
    /// Indicates that parameter is ASP.NET MVC views. Allows inplace editing<br/>
    /// Parameter should be typed as <c>System.String</c> or <c>System.Web.Mvc.ViewResult</c>
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter)]
    public sealed class AspMvcViewAttribute : PathReferenceAttribute { }


    /// <summary>
    /// Marker with no members, applicable to properties and parameters.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Parameter)]
    public sealed class AspMvcActionSelectorAttribute : Attribute { }

    /// <summary>
    /// Marker with no members; Inherited is set so overriding methods keep it.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Method | System.AttributeTargets.Parameter, Inherited = true)]
    public sealed class RazorSectionAttribute : System.Attribute { }
}
