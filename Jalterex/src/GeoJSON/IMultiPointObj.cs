/*
 * Declares adding, removing and testing points, plus nested coordinate arrays.
 */
namespace Jalterex.GeoJSON
{
    public interface IMultiPointObj
    {
        void AddPoint(IPoint p);

        bool RemovePoint(IPoint p);

        bool ContainsPoint(IPoint p);

        double[][] coordinates { get; }

    }
}
