// Stands in for the maker's shared library (Lokad.Result), which can't be had.
using System;

namespace Lokad
{
	/// <summary>
	/// A value or an error message.
	/// </summary>
	public sealed class Result<T>
	{
		readonly T _value;
		readonly string _error;
		readonly bool _isSuccess;

		Result(bool isSuccess, T value, string error)
		{
			_isSuccess = isSuccess;
			_value = value;
			_error = error;
		}

		public bool IsSuccess
		{
			get { return _isSuccess; }
		}

		public T Value
		{
			get
			{
				if (!_isSuccess)
					throw new InvalidOperationException("Result has no value: " + _error);
				return _value;
			}
		}

		public string Error
		{
			get
			{
				if (_isSuccess)
					throw new InvalidOperationException("Result has no error");
				return _error;
			}
		}

		public static Result<T> CreateSuccess(T value)
		{
			return new Result<T>(true, value, null);
		}

		public static Result<T> CreateError(string error)
		{
			return new Result<T>(false, default(T), error);
		}

		public static Result<T> CreateError(string format, params object[] args)
		{
			return CreateError(string.Format(format, args));
		}

		public static implicit operator Result<T>(T value)
		{
			return CreateSuccess(value);
		}
	}

	/// <summary>
	/// Helper for building <see cref="Result{T}"/>.
	/// </summary>
	public static class Result
	{
		public static Result<T> CreateSuccess<T>(T value)
		{
			return Result<T>.CreateSuccess(value);
		}
	}

	/// <summary>
	/// A value or an error object.
	/// </summary>
	public sealed class Result<TValue, TError>
	{
		readonly TValue _value;
		readonly TError _error;
		readonly bool _isSuccess;

		Result(bool isSuccess, TValue value, TError error)
		{
			_isSuccess = isSuccess;
			_value = value;
			_error = error;
		}

		public bool IsSuccess
		{
			get { return _isSuccess; }
		}

		public TValue Value
		{
			get
			{
				if (!_isSuccess)
					throw new InvalidOperationException("Result has no value");
				return _value;
			}
		}

		public TError Error
		{
			get
			{
				if (_isSuccess)
					throw new InvalidOperationException("Result has no error");
				return _error;
			}
		}

		public static implicit operator Result<TValue, TError>(TValue value)
		{
			return new Result<TValue, TError>(true, value, default(TError));
		}

		public static implicit operator Result<TValue, TError>(TError error)
		{
			return new Result<TValue, TError>(false, default(TValue), error);
		}
	}
}
