using ResourceManager.Databases;

namespace ResourceManager
{
    /// <summary>
    /// Lets the editor hand the play mode its resource database, built from the project's assets.
    /// </summary>
    internal static class RuntimeEditorHelper
    {
        internal delegate ResourceDatabaseInfo EditorDatabaseCallback();

#if UNITY_EDITOR
        //callback used to get the database of the project's assets when in editor
        internal static EditorDatabaseCallback editorDatabaseCallback;
#endif //UNITY_EDITOR

        /// <summary>
        /// Gets the database of the project's assets; without the editor there is none.
        /// </summary>
        internal static ResourceDatabaseInfo GetEditorDatabase()
        {
#if UNITY_EDITOR
            if (editorDatabaseCallback != null)
            {
                return editorDatabaseCallback();
            }
#endif
            return new ResourceDatabaseInfo();
        }
    }
}
