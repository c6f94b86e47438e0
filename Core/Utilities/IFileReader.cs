namespace BravoNor.Core.Utilities
{
    public interface IFileReader
    {
        /// <summary>
        /// Reads the contents of a file located at the given path.
        /// </summary>
        /// <param name="fileName">The path of the file</param>
        /// <returns>The contents of the file</returns>
        string ReadFile(string fileName);
    }
}
