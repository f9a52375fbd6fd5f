namespace SelsaRen.Common.Editor
{
    /// <summary>The user's choice of script editor.</summary>
    public interface IEditorOptions
    {
        /// <summary>Gets or sets the editor scripts are opened in.</summary>
        EditorType CurrentEditorType { get; set; }

        /// <summary>Gets or sets the program of the external editor.</summary>
        string OtherEditorString { get; set; }

        /// <summary>Gets or sets the arguments given to the external editor before the file.</summary>
        string OtherEditorArguments { get; set; }
    }
}
