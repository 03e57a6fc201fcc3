/*
 * Empty class with no members; it carries no data or behaviour.
 */
namespace IxnoZa.Model
{
    class LastModified
    {
    }
}
