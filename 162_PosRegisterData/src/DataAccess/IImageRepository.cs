namespace Pos.Register.Data.DataAccess
{
    /// <summary>
    /// Images are addressed by an int id; a caller that doesn't know whether an image exists can
    /// use UpsetImage instead of choosing AddImage or UpdateImage.
    /// </summary>
    public interface IImageRepository 
    {

        /// <summary>
        /// Adds an occurence of the <see cref="Image"/> using the id.
        /// </summary>
        /// <param name="image">The Image to add.</param>
        void AddImage(Image image);

        /// <summary>
        /// Deletes all the images in the repository.
        /// </summary>
        void ClearImages();

        /// <summary>
        /// Gets the Image specified by <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The id of the Image to retrieve.</param>
        Image GetImage(int id);

        /// <summary>
        /// Updates an occurance of the <see cref="Image"/> using the id.
        /// </summary>
        /// <param name="image">The Image to Update.</param>
        void UpdateImage(Image image);

        /// <summary>
        /// Inserts or update the <see cref="Image"/> using the id.
        /// </summary>
        /// <param name="image">The Image to Update.</param>
        void UpsetImage(Image image);
    }
}
