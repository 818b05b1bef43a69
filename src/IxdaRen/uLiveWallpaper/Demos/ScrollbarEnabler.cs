/*
 * Shows the scrollbar only while the content is taller than its container. The size callback
 * records the decision, and Update applies it, changing the GameObject only when its active state
 * differs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxdaRen.uLiveWallpaper.Demos
{
	public class ScrollbarEnabler : MonoBehaviour
	{
		[SerializeField]
		private RectTransform _container;

		[SerializeField]
		private RectTransform _content;

		[SerializeField]
		private Scrollbar _scrollbar;

		private bool _enableScrollbar = false;

		private void Update()
		{
			if (_enableScrollbar != _scrollbar.gameObject.activeSelf) {
				_scrollbar.gameObject.SetActive(_enableScrollbar);
			}
		}

		private void OnRectTransformDimensionsChange()
		{
			_enableScrollbar = _container.rect.height < _content.rect.height;
		}
	}
}
