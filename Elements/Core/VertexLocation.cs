/*
 * Eight corner tags; CreateVertices assigns v1 through v8 to vertex list indices 0 through 7.
 */
namespace Elements.Core
{
    public enum VertexLocation
    {
        v1,
        v2,
        v3,
        v4,
        v5,
        v6,
        v7,
        v8,
    }
}
