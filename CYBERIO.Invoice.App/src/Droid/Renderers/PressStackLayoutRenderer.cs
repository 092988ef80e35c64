/*
 * Turns a PressStackLayout into a touch target that runs its Command when the finger lifts. Each
 * Up where CanExecute is true also calls FireClick. A layout with a background color gets a state
 * drawable that shows a press color while touched. Without one, only the command handling is added
 * and there is no visual feedback. Both paths set up their Touch handler once, on attach.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using CYBERIO.Invoice.App.Droid.Renderers;
using CYBERIO.Invoice.ViewModel;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Controls.Platform;
using System;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(PressStackLayout), typeof(PressStackLayoutRenderer))]
namespace CYBERIO.Invoice.App.Droid.Renderers
{
    public class PressStackLayoutRenderer : VisualElementRenderer<PressStackLayout>
    {
        public PressStackLayoutRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Microsoft.Maui.Controls.Platform.ElementChangedEventArgs<PressStackLayout> e)
        {
            base.OnElementChanged(e);
            // Alpha factor used for the default press color.
            float pressOpacity = 0.5f;
            if (Element != null)
            {
                // Only an explicit background color gets the pressed and normal drawable; a
                // default color falls to the plain handler in the else branch.
                if (Element.BackgroundColor != Microsoft.Maui.Controls.KnownColor.Default)
                {
                    Color color = Element.BackgroundColor.ToAndroid();
                    // With no PressColor, the background's alpha is halved, e.g. opaque blue at
                    // alpha 1.0 is shown pressed at alpha 0.5.
                    Color pressColor = (Element.PressColor == Microsoft.Maui.Controls.KnownColor.Default
                        ? Element.BackgroundColor.MultiplyAlpha(pressOpacity).ToAndroid() :
                        Element.PressColor.ToAndroid());
                    // The pressed state is added before the empty default because the first
                    // matching state wins, and the empty set matches everything.
                    var drawable = new StateListDrawable();
                    //输入PressState = true int状态  
                    drawable.AddState(new int[] { Android.Resource.Attribute.StatePressed }, new ColorDrawable(pressColor));
                    //默认状态内容  
                    drawable.AddState(new int[] { }, new ColorDrawable(color));
                    //为内部视图设置背景  
                    this.SetBackground(drawable);

                    this.Touch += new EventHandler<View.TouchEventArgs>((object sender, View.TouchEventArgs arg) =>
                    {
                        // Every touch is consumed, so the pressed state is set here and lifting
                        // the finger is the only thing that runs the command.
                        arg.Handled = true;
                        // Pressed true makes the drawable show pressColor; Cancel clears it
                        // without running the command.
                        if (arg.Event.Action == MotionEventActions.Down)
                        {
                            this.Pressed = true;
                        }
                        else if (arg.Event.Action == MotionEventActions.Cancel)
                        {
                            this.Pressed = false;
                        }
                        if (arg.Event.Action == MotionEventActions.Up)
                        {
                            this.Pressed = false;
                            // FireClick follows only a command that ran; with no command, or one
                            // that cannot execute, no click is raised.
                            if (Element.Command != null && Element.Command.CanExecute(Element.CommandParameter))
                            {
                                Element.Command.Execute(Element.CommandParameter);
                                Element.FireClick();
                            }
                        }
                    });
                }
                else
                {
                    // With no background drawable there is no pressed state to update, so only Up
                    // is handled.
                    this.Touch += new EventHandler<View.TouchEventArgs>((object sender, View.TouchEventArgs arg) =>
                    {
                        arg.Handled = true;//控制事件不会被父视图拦截
                        // Down, Move and Cancel are consumed but otherwise ignored.
                        if (arg.Event.Action == MotionEventActions.Up)
                        {
                            if (Element.Command != null && Element.Command.CanExecute(Element.CommandParameter))
                            {
                                Element.Command.Execute(Element.CommandParameter);
                                Element.FireClick();
                            }
                        }
                    });
                }
               
            }
        }
    }
}
