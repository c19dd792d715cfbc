/// <summary>
/// Fixed-capacity FIFO ring buffer. Enqueue drops elements when the buffer is full and Dequeue
/// returns the default value when it is empty, so callers track counts themselves.
/// </summary>
public class SimpleQueue<T>
{
	private T[] _array;
	private int _size;
	private int _capacity;
	private int _head; 
	private int _tail;

	public SimpleQueue(int capacity)
	{
		_capacity = capacity;
		_array = new T[_capacity];
		_size = 0;
		_head = -1; 
		_tail = 0;
	}

	public void Enqueue(T element)
	{
		if (_size < _capacity)
		{
			_array[_tail++ % _capacity] = element;
			++_size;
		}
	}

	public T Dequeue()
	{
		if (_size == 0)
			return default(T);

		--_size;
		return _array[++_head % _capacity];
	}
}
