/*
 * Controller whose view is read as a TopLeftView, or as null if the view is another type.
 */
using FrameWork;
using UnityEngine;

namespace Monster {
    public class UserCtrl : Controller<UserCtrl> {
        public TopLeftView TLView {
            get { return this.View as TopLeftView; }
        }
    }
}
