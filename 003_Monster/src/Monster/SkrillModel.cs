/*
 * Empty model deriving from Model<ShopModel>; it declares only a public parameterless constructor.
 */
using FrameWork;
using UnityEngine;
namespace Monster
{
	public class SkrillModel: Model<ShopModel>
	{
		public SkrillModel():base()
		{
		}
	}
}
