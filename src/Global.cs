/// <summary>
/// Imported by the table loaders (using Global;); no type of the game lives in it.
/// </summary>
namespace Global
{
}
