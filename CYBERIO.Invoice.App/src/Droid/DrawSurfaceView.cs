/*
 * Provides a transparent overlay surface on which scan rectangles are outlined over the camera
 * preview. Only the single-argument constructor captures the surface holder and registers this
 * view as its callback, and the drawing methods rely on that holder. Each drawing call locks the
 * canvas, wipes it to fully transparent, draws, and posts it.
 */
namespace CYBERIO.Invoice.App.Droid;

using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.Runtime;
using Android.Util;
using Android.Views;
using System;

public class DrawSurfaceView : SurfaceView, ISurfaceHolderCallback
{
    int width;
    int height;
    ISurfaceHolder? holder;

    public DrawSurfaceView(Context context)
        : base(context)
    {
        holder = Holder;
        holder!.AddCallback(this);
        // A transparent pixel format lets the camera preview beneath show through wherever nothing
        // is drawn.
        holder.SetFormat(Format.Transparent);
    }

    public DrawSurfaceView(Context context, IAttributeSet attrs)
        : base(context, attrs)
    {
    }

    public DrawSurfaceView(Context context, IAttributeSet attrs, int defStyleAttr)
        : base(context, attrs, defStyleAttr)
    {
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0002:Simplify Member Access", Justification = "<Pending>")]
    public DrawSurfaceView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        : base(context, attrs, defStyleAttr, defStyleRes)
    {
    }

    protected DrawSurfaceView(IntPtr javaReference, JniHandleOwnership transfer)
        : base(javaReference, transfer)
    {
    }

    public void SurfaceChanged(ISurfaceHolder? holder, [GeneratedEnum] Format format, int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public void SurfaceCreated(ISurfaceHolder? holder)
    {
    }

    public void SurfaceDestroyed(ISurfaceHolder? holder)
    {
    }

    public void DrawRects(RectF[] recs, Color color)
    {
        var canvas = holder!.LockCanvas();
        // LockCanvas returns null while the surface is not available, for example before creation
        // or after destruction, so the frame is skipped.
        if (canvas == null)
            return;
        canvas.DrawColor(Color.Transparent);
        var paint = new Paint();
        // DrawColor with Transparent blends source-over and leaves old pixels intact; painting
        // with the Clear transfer mode is what erases earlier rectangles.
        paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.Clear!));
        canvas.DrawPaint(paint);

        foreach (var rc in recs)
        {
            // Each rectangle is drawn as a 10-pixel stroked outline rather than a fill, so the
            // preview inside it stays visible.
            var paint2 = new Paint() { StrokeWidth = 10, Color = color };
            paint2.SetStyle(Paint.Style.Stroke);
            canvas.DrawRect(rc, paint2);
        }
        holder.UnlockCanvasAndPost(canvas);
    }

    public void ClearDraw()
    {
        var canvas = holder!.LockCanvas();
        if (canvas == null)
            return;
        canvas.DrawColor(Color.Transparent);
        var paint = new Paint();
        paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.Clear!));
        canvas.DrawPaint(paint);
        holder.UnlockCanvasAndPost(canvas);
    }

}
