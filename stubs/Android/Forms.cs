// Stand-in for Xamarin.Forms' Android platform, only what the Android head calls: services, renderers, layout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
	public class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
	}

	public static class Forms
	{
		public static void Init(Context activity, Bundle bundle)
		{
			Device.PlatformServices = DispatchProxy.Create<IPlatformServices, PlatformServices>();
			DependencyService.RegisterSingleton(DispatchProxy.Create<ISystemResourcesProvider, PlatformServices>());
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
		}

		// Each view that measures itself is a line of text; what no job asks gets its type's default.
		public class PlatformServices : DispatchProxy
		{
			/// <summary>
			/// BeginInvokeOnMainThread runs the action at once on the caller's thread, where
			/// Xamarin.Forms posts it to the UI thread; every native size is 60 by 20.
			/// </summary>
			protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
			{
				"BeginInvokeOnMainThread" => ((Action)args[0]).DynamicInvoke(),
				"GetAssemblies" => AppDomain.CurrentDomain.GetAssemblies(),
				"GetNativeSize" => new SizeRequest(new Size(60, 20)),
				"GetSystemResources" => new ResourceDictionary(),
				_ => method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null
			};
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : Activity
	{
		public Page Page { get; private set; }
		public List<ViewRenderer> Renderers { get; } = new();

		protected void LoadApplication(Application application)
		{
			Page = application.MainPage;
			foreach (var element in Page.Descendants().OfType<VisualElement>().Append(Page))
			{
				element.IsPlatformEnabled = true;
				var rendererType = Registrar.Registered.GetHandlerType(element.GetType());
				if (rendererType != null)
				{
					Renderers.Add((ViewRenderer)Activator.CreateInstance(rendererType, this));
					Renderers.Last().SetElement((View)element);
				}
			}
			// Lays out at a fixed 400 by 800, where Android uses the real screen.
			Layout(400, 800);
			Page.SendAppearing();
		}

		public void Layout(double width, double height) => Page.Layout(new Rectangle(0, 0, width, height));
	}

	public record ElementChangedEventArgs<TElement>(TElement OldElement, TElement NewElement);

	public class ViewRenderer
	{
		bool willNotDraw = true;

		public ViewRenderer(Context context) => Context = context;

		public Context Context { get; }
		public View Element { get; private set; }
		public Canvas Drawn { get; private set; }

		public void SetElement(View element) => OnElementChanged(new ElementChangedEventArgs<View>(Element, Element = element));

		protected virtual void OnElementChanged(ElementChangedEventArgs<View> e) { }

		public void SetWillNotDraw(bool willNotDraw) => this.willNotDraw = willNotDraw;

		public void Invalidate()
		{
			if (!willNotDraw)
				Draw(Drawn = new Canvas((int)Context.ToPixels(Element.Width), (int)Context.ToPixels(Element.Height)));
		}

		public virtual void Draw(Canvas canvas) { }
	}

	public static class Extensions
	{
		/// <summary>
		/// Fixed at 2 pixels per unit instead of the device's density.
		/// </summary>
		public static float ToPixels(this Context context, double dp) => (float)(dp * 2);

		public static global::Android.Graphics.Color ToAndroid(this Color color) => new((int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
	}
}
