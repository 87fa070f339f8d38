// Stand-in for the company's chocotv plug-in: only its namespace is used (a using in chocoDebug.cs).
namespace chocotv
{
}
