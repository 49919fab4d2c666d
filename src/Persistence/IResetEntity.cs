namespace DeepL.Persistence;
/// <summary>
/// Covariant, since T appears only as a return value.
/// </summary>
public interface IResetEntity<out T> {
    /// <summary>
    /// Reset the data (e.g. to default values) and return the reset data
    /// </summary>
    /// <returns>reset data</returns>
    T Reset();
}
