/*
 * Contract for layers that report rendering in chunks through ChunkRendered, with flags for GDI,
 * completion and dynamic rendering.
 */
namespace DotSpatial.Controls
{
    public delegate void ChunkRenderHandle(RenderArgs arg);

    public interface IFastRender
    {
        event ChunkRenderHandle ChunkRendered;

        bool UseGDI { get; set; }

        bool RenderingCompleted { get; set; }

        bool DynamicRendering { get; set; }

        void OnChunkRendered(RenderArgs e);
    }
}
