/*
 * Serializable IDto wrapping one value of type T, settable through the constructor or the
 * property.
 */
using System;

namespace Peldatro.Shared.Application.Contracts.Dtos
{
    [Serializable]
    public class SimpleDto<T> : IDto
    {
        public SimpleDto()
        {

        }
        public SimpleDto(T value)
        {
            Value = value;
        }
        public T Value { get; set; }
    }
}
