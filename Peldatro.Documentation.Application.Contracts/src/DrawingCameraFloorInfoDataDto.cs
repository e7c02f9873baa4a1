/*
 * Name and Id of one entry in the camera floor info lists; the class is marked serializable.
 */
using System;

namespace Peldatro.Documentation.Application.Contracts.DTOs
{
    [Serializable]
    public class DrawingCameraFloorInfoDataDto
    {
        public string Name { get; set; }
        public long Id { get; set; }
    }
}
