/*
 * Creates a default-constructed section for a SectionType. Only SolidRectangle and SolidCircle are
 * handled.
 */
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using System;

namespace Peldatro.Sketch.Application.Contracts.Dtos.Section
{
    public class SectionFactory
    {
        public static IRodSection GetRodSection(SectionType sectionType)
        {
            switch (sectionType)
            {
                case SectionType.SolidRectangle:
                    return new SolidRectangleSection();
                case SectionType.SolidCircle:
                    return new SolidCircleSection();
                default:
                    // Any other type throws, and the message includes the type's ToName text.
                    throw new NotImplementedException(sectionType.ToName() + "还未实现");

            }
        }
    }

}
