/*
 * Holds the selected reward tab and page for the HappyJoy ranking screen. Both start at 1, and
 * every real change redraws the attached HappyJoyView.
 */
using UnityEngine;
using Monster;
using AppSettings;
using FrameWork;

public class HappyJoyCtrl : Controller<HappyJoyCtrl> {
    private int _currentIndex;
    private int _currentPage;
    public HappyJoyCtrl() {
        // Both events route to handlers that skip the redraw when the value is unchanged.
        onEvent(E_Cmd.selectHappyJoyIndex, setCurrentIndex);
        onEvent(E_Cmd.selectHappyJoyPage, setCurrentPage);
        _currentIndex = 1;
        _currentPage = 1;
    }
    public int CurrentIndex {
        set {
            _currentIndex = value;
            MyView.showInfo();
        }
        get {
            return _currentIndex;
        }
    }

    public int CurrentPage {
        set {
            _currentPage = value;
            MyView.showInfo();
        }
        get {
            return _currentPage;
        }
    }
    private void setCurrentIndex(int index) {
        if (index != CurrentIndex) {
            CurrentIndex = index;

        }
    }

    private void setCurrentPage(int page) {
        if (page != CurrentPage) {
            CurrentPage = page;
        }
    }
    /// <summary>
    /// The setters call showInfo through this cast, so a HappyJoyView must have been attached with
    /// addView first.
    /// </summary>
    public HappyJoyView MyView {
        get {
            return View as HappyJoyView;
        }
    }
}
