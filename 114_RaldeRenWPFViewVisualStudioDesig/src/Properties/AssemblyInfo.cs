using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;

// Tells the designer which class of this assembly provides the attribute table.
[assembly: ProvideMetadata(typeof(RaldeRen.Controls.Design.Metadata))]
