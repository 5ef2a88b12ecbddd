public interface IMeventListener<T>
{
    void OnMevent(T mevent);
}
