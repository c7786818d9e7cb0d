// Stand-in for the LITS engine (LITSgraphic), which can't be had: written for LifeCycles from its callers.
using System;
using System.Drawing;
using System.Windows.Forms;
using LITScore;
using LITScore.Consoles;

namespace LITSgraphic
{
    /// <summary>
    /// Draws on the renderer what the <see cref="GraphicEngine.OnRender"/> handlers draw.
    /// </summary>
    public delegate void RenderEventHandler (IGraphicRenderer renderer);

    /// <summary>
    /// Runs a renderer on a form and draws its frames.
    /// </summary>
    public static class GraphicEngine
    {
        private static Form m_Form;
        private static IGraphicRenderer m_Renderer;

        /// <summary>
        /// Raised each frame, between clearing it and showing it.
        /// </summary>
        public static event RenderEventHandler OnRender;

        /// <summary>
        /// Gets the running renderer.
        /// </summary>
        public static IGraphicRenderer Renderer => m_Renderer;

        /// <summary>
        /// Gets the form drawn into.
        /// </summary>
        public static Form Form => m_Form;

        /// <summary>
        /// Starts the renderer on the form; throws where it can't run.
        /// With CVar graphic.fullscreen true the form fills the screen.
        /// </summary>
        public static void Init (IGraphicRenderer renderer, Form form)
        {
            try
            {
                renderer.Init (form);
            }
            catch (Exception e)
            {
                Log.Write ("Renderer " + renderer.GetType ().Name + " failed to start: " + e.Message);
                throw;
            }

            m_Renderer = renderer;
            m_Form = form;

            bool fullscreen;
            if (bool.TryParse (CVars.Get ("graphic.fullscreen"), out fullscreen) && fullscreen)
            {
                form.FormBorderStyle = FormBorderStyle.None;
                form.Bounds = Screen.FromControl (form).Bounds;
            }
        }

        /// <summary>
        /// Draws a frame: cleared to CVar graphic.clearcolor, then the <see cref="OnRender"/> handlers.
        /// </summary>
        public static void Render ()
        {
            m_Renderer.BeginFrame (ColorTranslator.FromHtml (CVars.Get ("graphic.clearcolor") ?? "black"));
            OnRender?.Invoke (m_Renderer);
            m_Renderer.EndFrame ();
        }

        /// <summary>
        /// Stops the renderer and drops the <see cref="OnRender"/> handlers.
        /// </summary>
        public static void Deinit ()
        {
            m_Renderer?.Deinit ();
            m_Renderer = null;
            OnRender = null;
        }
    }
}
