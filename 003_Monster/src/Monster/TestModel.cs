/*
 * Exposes the model's first value object as an AliPayInfoVo, creating an empty one when none is
 * stored yet.
 */
namespace Monster {
    using FrameWork;
    
    public class TestModel : Model<TestModel> {

        public TestModel()
        {
        }
        public AliPayInfoVo Vo
        {
            get
            {
                if (_firstVo == null) _firstVo = new AliPayInfoVo();
                return _firstVo as AliPayInfoVo;
            }
        }
    }
}
