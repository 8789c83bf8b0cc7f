/*
 * A Flash player control whose Ware property keeps the given path or address and passes it
 * straight to the inherited Movie property.
 */
namespace mideVio.Controls
{
    /// <summary>
    /// 播放器：把Ware（文件路径或地址）交给Flash播放器
    /// </summary>
    public class ShockWave : AxShockwaveFlashObjects.AxShockwaveFlash
    {
        private string ware;

        public string Ware
        {
            get { return ware; }
            set
            {
                ware = value;
                Movie = value;
            }
        }
    }
}
